/*
 * Drives the daily-bonus chest panel through two states chosen from the bonus's remaining time. At
 * 0.5 seconds or less it shows the prize's title, count and icon and enables claiming; above that
 * it shows a countdown and disables claiming. CreateControls takes the current bonus data, listens
 * for newly added bonuses and runs CheckState, which calls SetState only when the state would
 * change. While waiting, UpdateTime subscribes itself to the shared ChestUpdate event to refresh
 * the countdown and re-check the state. It unsubscribes once the prize state is reached or the
 * block is cleaned.
 */
using UnityEngine;
using DictionaryInfo;

public class ChestBlock : DynamicControl
{
	/// <summary>
	/// PrizeState stores these values as ints for binding, and CheckState compares against them so
	/// that the current state is not entered again.
	/// </summary>
	private enum State
    {
        Undefined,
        PrizeState,
        WaitState
    }

    private readonly EZData.Property<Texture2D> _privatePrizeIconProperty = new EZData.Property<Texture2D>();

    public EZData.Property<Texture2D> PrizeIconProperty
    {
        get { return _privatePrizeIconProperty; }
    }

    public Texture2D PrizeIcon
    {
        get { return PrizeIconProperty.GetValue(); }
        set { PrizeIconProperty.SetValue(value); }
    }

    private readonly EZData.Property<string> _privatePrizeCountProperty = new EZData.Property<string>();

    public EZData.Property<string> PrizeCountProperty
    {
        get { return _privatePrizeCountProperty; }
    }

    public string PrizeCount
    {
        get { return PrizeCountProperty.GetValue(); }
        set { PrizeCountProperty.SetValue(value); }
    }

    private readonly EZData.Property<string> _privatePrizeTitleProperty = new EZData.Property<string>();

    public EZData.Property<string> PrizeTitleProperty
    {
        get { return _privatePrizeTitleProperty; }
    }

    public string PrizeTitle
    {
        get { return PrizeTitleProperty.GetValue(); }
        set { PrizeTitleProperty.SetValue(value); }
    }

    private readonly EZData.Property<int> _privatePrizeStateProperty = new EZData.Property<int>();

    public EZData.Property<int> PrizeStateProperty
    {
        get { return _privatePrizeStateProperty; }
    }

    public int PrizeState
    {
        get { return PrizeStateProperty.GetValue(); }
        set { PrizeStateProperty.SetValue(value); }
    }

    private readonly EZData.Property<string> _privateTimeProperty = new EZData.Property<string>();

    public EZData.Property<string> TimeProperty
    {
        get { return _privateTimeProperty; }
    }

    public string Time
    {
        get { return TimeProperty.GetValue(); }
        set { TimeProperty.SetValue(value); }
    }

    private readonly EZData.Property<bool> _privatePrizeEnabledProperty = new EZData.Property<bool>();

    public EZData.Property<bool> PrizeEnabledProperty
    {
        get { return _privatePrizeEnabledProperty; }
    }

    public bool PrizeEnabled
    {
        get { return PrizeEnabledProperty.GetValue(); }
        set { PrizeEnabledProperty.SetValue(value); }
    }

    public ChestBlock() : base("ChestPanel/ChestPanel")
    {
    }

    public override void Clean()
    {
        base.Clean();

        // Removes the countdown handler so that a ChestUpdate raised after cleanup no longer runs
        // UpdateTime on this block.
        Ngui.gui.Common.ChestUpdate -= UpdateTime;
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        _dailyBonusData = Core.Game.DailyBonusManager.DailyBonus;

        Core.Game.DailyBonusManager.DailyBonusAdded += DailyBonusAddHandler;

        CheckState();
    }

    private void DailyBonusAddHandler(Data.DailyBonusData data)
    {
        _dailyBonusData = data;
    }

    public void GetPrizeClick()
    {
        Core.Game.DailyBonusManager.GetDailyBonuseAward();
		SoundManager.Instance.PlaySoundByName("pick_up_award", "\0");
        PanelManager.Back();
    }

    public void CancelClick()
    {
        PanelManager.Back();
        Ngui.gui.Common.CloseChest();
    }

    private void SetState(State state)
    {
        // PrizeState is set before the switch, so the CheckState call inside UpdateTime already
        // sees the new state and does not call SetState again.
        PrizeState = (int)state;

        switch (state)
        {
            case State.PrizeState:
		                // Only the first entry of the daily award's list is shown. The award id
		                // comes from the manager's current DailyBonus, not from _dailyBonusData.
		                DictionaryInfo.AwardBase award = Core.Game.Dictionary.Awards[Core.Game.DailyBonusManager.DailyBonus.DailyAwardId].List[0];
                PrizeTitle = award.GetLocalizedDescription();

                // Item, material and unit awards show their count. Resource awards are scaled by
                // castle level, and every other type shows its plain value.
                if(award.Type == AwardType.Item || award.Type == AwardType.Material || award.Type == AwardType.Unit)
				{
                    PrizeCount = Helper.FormatAwardCountWithSeparator(award.Value);                   
				}
				else if(award.Type == AwardType.Resource)
				{
				    foreach(System.Collections.Generic.KeyValuePair<int, Data.BuildingData> keyValue in Core.Game.User.CurrentCity.Buildings)
			        {
                        Data.BuildingData data = keyValue.Value;

                        if(data.Building.Type != DictionaryInfo.BuildingType.Castle)
                        {
                            continue;
                        }

                        // Resource prizes scale with the castle's level: a value of 500 with a
                        // level-3 castle becomes 1500 before formatting. With several castles the
                        // last one visited wins; with none, PrizeCount keeps its previous text.
                        PrizeCount = Helper.FormatAwardValueWithSeparator(award.Value * data.Level);
					}
				}
				else
				{
					PrizeCount = Helper.FormatAwardValueWithSeparator(award.Value);					
				}
				
				
                SetImage(PrizeIconProperty, award.GetIconPath());

                PrizeEnabled = true;
                break;
            case State.WaitState:
                // UpdateTime fills in the countdown and, on its first run in this state,
                // subscribes to ChestUpdate.
                UpdateTime();
                PrizeEnabled = false;
                break;
        }
    }

    private void UpdateTime()
    {
        Time = Helper.SecondsToString(_dailyBonusData.RemainingTime, " ");

        CheckState();

        // _updating stops the handler from being added twice, since UpdateTime runs both from
        // SetState and from every ChestUpdate event.
        if ((PrizeState == (int)State.WaitState) && !_updating)
        {
            Ngui.gui.Common.ChestUpdate += UpdateTime; 
            _updating = true;
        }
        else if ((PrizeState == (int)State.PrizeState) && _updating)
        {
            Ngui.gui.Common.ChestUpdate -= UpdateTime; 
            _updating = false;
        }
    }

    private void CheckState()
    {
        // The 0.5 threshold splits the states: 0.4 seconds remaining shows the prize, 0.6 shows
        // the countdown.
        if (_dailyBonusData.RemainingTime <= 0.5f && PrizeState != (int)State.PrizeState)
        {
            SetState(State.PrizeState);    
        }
        else if (_dailyBonusData.RemainingTime > 0.5f && PrizeState != (int)State.WaitState)
        {
            SetState(State.WaitState);
        }
    }

    private Data.DailyBonusData _dailyBonusData;
    private bool _updating = false;
}
