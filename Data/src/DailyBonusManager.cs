/*
 * Holds the latest daily bonus and the daily login bonus id received from server events, and sends
 * award requests for them.
 */
using Data;

public class DailyBonusManager : BaseManager
{
	public DailyBonusManager()
	{
		Core.Server.Game.DailyBonusAdded += DailyBonusAddHandler;
		Core.Server.Game.DailyLoginBonusAdded += GameOnDailyLoginBonusAdded;
	}
	
	public event ParameterHandler<DailyBonusData> DailyBonusAdded;
	public event ParameterHandler<int> DailyLoginBonusAdded;
	public event ParameterHandler<int> DailyLoginBonusGetted;
	
	public DailyBonusData DailyBonus { get; private set; }
	public int DailyLoginBonusID { get; private set; }
	public void GetDailyBonuseAward()
	{
		// Requests the award only when a bonus exists and its remaining time is down to 0.1 or
		// less.
		if(DailyBonus == null || DailyBonus.RemainingTime > 0.1f)
			return;
		
		Core.Server.Game.DailyBonusGetAward(DailyBonus.CityType, DailyBonus.DailyBonusKey);
	}

	public void GetDailyLoginBonus()
	{
		Core.Server.Game.DailyLognBonusGetAward();
		// Listeners get the id before it is reset to -1. The id is not checked before the request
		// is sent.
		if (DailyLoginBonusGetted != null)
		{
			DailyLoginBonusGetted(DailyLoginBonusID);
		}
        DailyLoginBonusID = -1;
	}

	void DailyBonusAddHandler(DailyBonusData data)
	{
		// A new bonus replaces the previous one and is passed to AddTimer.
		DailyBonus = data;
		AddTimer(data);
		
		if(DailyBonusAdded != null)
			DailyBonusAdded(data);
	}

	void GameOnDailyLoginBonusAdded(int id)
	{
		DailyLoginBonusID = id;
		if(DailyLoginBonusAdded != null)
			DailyLoginBonusAdded(id);
	}
}
