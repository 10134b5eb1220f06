/*
 * Adapts ReinforceData to the army block base: it supplies the hero, the unit list built from
 * survivor counts and the surviving unit total. Depending on IsReinforce, it subscribes to
 * MarchManager's ReinforceChanged or DefenceChanged. It refreshes its units when an Update notice
 * for its city lists this reinforce's key. On the wonder panel, clicking another player's army
 * requests that player's statistics and opens EnemyPlayerPanel on the Hero tab.
 */
using System.Collections.Generic;
using Data;

internal class ReinforceArmyBlock : ArmyBaseBlock
{
    private readonly ReinforceData _reinforce;
    private bool _heroVisible=true;

    public ReinforceArmyBlock(ReinforceData reinforce, bool showHero = true, string prefab = "") : base(prefab)
    {
        _reinforce = reinforce;
        _heroVisible = showHero;
    }

    protected override bool CanShowHero
    {
        get { return _heroVisible; }
    }

    protected override HeroData Hero
    {
        get
        {
            // For a reinforce, the hero shown is the current city's hero, or none when HasHero is
            // false; otherwise the data's own hero is used.
            if (_reinforce.IsReinforce)
                return _reinforce.HasHero ? Core.Game.User.CurrentCity.Hero : null;
            return _reinforce.Hero;
        }
    }

    protected override BaseData ArmyData
    {
        get { return _reinforce; }
    }

    protected override int UnitsCount
    {
        get { return _reinforce.SurvivedUnitCount; }
    }

    protected override List<UnitData> Units
    {
        get
        {
            var list = new List<UnitData>();
            // Built anew on each read, with Count taken from Survived, so only surviving units are
            // counted.
            _reinforce.Units.List.ForEach(unit => list.Add(new UnitData {Id = unit.Id, Count = unit.Survived}));
            return list;
        }
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        // Clean uses the same branch, so the handler leaves the same event only if IsReinforce is
        // unchanged.
        if (_reinforce.IsReinforce)
            Core.Game.MarchManager.ReinforceChanged += ChangedHandler;
        else
            Core.Game.MarchManager.DefenceChanged += ChangedHandler;
    }

    public override void Clean()
    {
        if (_reinforce.IsReinforce)
            Core.Game.MarchManager.ReinforceChanged -= ChangedHandler;
        else
            Core.Game.MarchManager.DefenceChanged -= ChangedHandler;

        base.Clean();
    }

    private void ChangedHandler(UpdateTypes type, int cityId, List<int> list)
    {
        // Only Update notices for Data.CityId whose key list contains this reinforce's key refresh
        // the units.
        if (Data.CityId != cityId)
            return;

        if (!list.Contains(_reinforce.Key))
            return;

        if (type == UpdateTypes.Update)
            UpdateUnits();
    }

    public override void Click()
    {
        // On the wonder panel, another player's army opens that player's statistics instead of the
        // default click.
        if (Data.Get<bool>("isWonderPanel") && _reinforce.User.Id != Core.Game.User.Id)
        {
            Core.Game.EnemyManager.StatisticReceived += EnemyManager_StatisticReceived;
            Core.Game.EnemyManager.RequestStatistic(_reinforce.User.Id);
            return;
        }

        base.Click();
    }

    void EnemyManager_StatisticReceived(UserStatistic v)
    {
        // The handler removes itself first, so one response opens one panel.
        Core.Game.EnemyManager.StatisticReceived -= EnemyManager_StatisticReceived;
        var data = new PanelData();
        data.Set("user", v);
        data.Set("activeTab", EnemyPlayerPanel.EnemyPlayerPanelTab.Hero);
        PanelManager.Instance.OpenPanel(typeof(EnemyPlayerPanel), data);
    }
}
