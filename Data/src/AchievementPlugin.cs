/*
 * Connects achievement traffic to the server. The constructor registers a listener for the update
 * key, and incoming payloads are wrapped in AchievementData and raised through the event.
 * UpdateAchievement sends a request carrying the given id as "gid".
 */
using Data;
using Server;

public class AchievementPlugin : BasePlugin
{
    public const string ACHIEVEMENT_UPDATE = "ach.upd";

    public event ParameterHandler<AchievementData> AchievenentUpdate;

    public AchievementPlugin(ServerController server) {
        server.AddServerEventListener(ACHIEVEMENT_UPDATE, AchievementUpdateHandler);
    }

    public const string ACHIEVEMENT_SUCCESS = "act.ach";

    public void UpdateAchievement(string achievement) {
        Send(RequestBuilder.Build(ACHIEVEMENT_SUCCESS).AddParam("gid", achievement));
    }

    private void AchievementUpdateHandler(SocketEventData data) {
        // Without subscribers the incoming update is dropped.
        if (AchievenentUpdate != null) AchievenentUpdate(new AchievementData(data.Data));
    }
}
