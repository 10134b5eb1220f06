/*
 * Applies server quest events to the user's quest state and then raises Changed with a
 * QuestChangedType that tells which event came in.
 */
using API = Braredex.Vikings.Server.API;

public class QuestManager : BaseManager
{
    public event Parameter2Handler<Data.QuestEventData, QuestChangedType> Changed;

    protected virtual void OnChanged(Data.QuestEventData v, QuestChangedType type)
    {
        if (Changed != null) Changed(v, type);
    }

    public QuestManager()
    {
        Core.Server.Quest.CompletedQuestsAdded += CompletedQuestsAddedHandler;
        Core.Server.Quest.CompletedQuestsDeleted += CompletedQuestsDeletedHandler;
        Core.Server.Quest.ClosedQuestsAdded += ClosedQuestsAddedHandler;
    }

    /// <summary>
    /// A removed completed quest is closed, just as in ClosedQuestsAddedHandler; only the reported
    /// type differs.
    /// </summary>
    private void CompletedQuestsDeletedHandler(Data.QuestEventData questEventData)
    {
        Core.Game.User.Quests.CloseQuests(questEventData.QuestIds);
        OnChanged(questEventData, QuestChangedType.CompletedDeleted);
    }

    private void CompletedQuestsAddedHandler(Data.QuestEventData questEventData)
    {
        Core.Game.User.Quests.CompleteQuests(questEventData.QuestIds);
        OnChanged(questEventData, QuestChangedType.CompletedAdded);
    }

    private void ClosedQuestsAddedHandler(Data.QuestEventData questEventData)
    {
        Core.Game.User.Quests.CloseQuests(questEventData.QuestIds);
        OnChanged(questEventData, QuestChangedType.ClosedAdded);
    }
}
