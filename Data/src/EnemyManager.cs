/*
 * Requests user statistics from the server, for the current user or any id, and re-raises each
 * received result as StatisticReceived.
 */
using Data;

public class EnemyManager : BaseManager
{
	public EnemyManager()
	{
		Core.Server.Enemy.UserStatisticReceivedEvent += Enemy_UserStatisticReceivedEvent;
	}

	private void Enemy_UserStatisticReceivedEvent(UserStatistic v)
	{
		if (StatisticReceived != null)
		{
			StatisticReceived(v);
		}
	}

	public event ParameterHandler<UserStatistic> StatisticReceived;
	
	public void RequestMyStatistics()
	{
		// Same request as RequestStatistic, using the current user's id.
		Core.Server.Enemy.RequestUserStatistic(Core.Game.User.Id);
	}

    public void RequestStatistic(int userId)
    {
        Core.Server.Enemy.RequestUserStatistic(userId);
    }
}
