/*
 * Builds the hospital's recovery tab from the user's wounded units and keeps a chosen count per
 * unit in _selectedUnits, which every total and both heal actions read. CreateControls lays out
 * the blocks, subscribes to the units manager's recovery events and fills the list; Clean drops
 * those subscriptions. Each row reports its count through UnitsValueChangedHandler, which stores
 * it and recomputes prices, time, gold and the capacity bar in UpdateTotals. A RecoveryChanged
 * event rebuilds the list and clears all counts, while a RecoveryQueueChanged event toggles the
 * progress block and whether healing is allowed. RecoverClick sends the units for resources or
 * opens the resource shop with the cost list, and DonateRecoverClick checks the user's gold first.
 */
using System.Collections.Generic;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using DictionaryInfo;
using EZData;

/// <summary>
/// Recovery tab of the hospital: the running recovery, the hospital's capacity, one row per kind
/// of wounded unit with a count to heal, and the cost of healing the chosen units for resources
/// or for gold. Counts chosen before a trip to the resource shop come back in Data
/// "selectedUnits".
/// </summary>
public class HospitalContent : DynamicControl
{
    /// <summary>
    /// Chosen count per unit id, written only by the row callbacks and cleared on every rebuild;
    /// entries of zero may remain, so GetSelectedNumber sums every entry while GetObtainsList and
    /// GetChosenUnits keep only positive ones.
    /// </summary>
    private readonly Dictionary<UnitId, int> _selectedUnits = new Dictionary<UnitId, int>();
    private HospitalMessageBlock _messageBlock;
    private HospitalOverProgressBlock _progressBlock;
    private HospitalCapacityBlock _capacityBlock;
    private Scroll _scroll;
    private BuildingImproveBlockPriceHolder _priceHolder;

    /// <summary>
    /// Backing stores for the bindable values below; each public pair exposes the Property for
    /// binding and a plain getter and setter that go through it.
    /// </summary>
    private readonly Property<string> _privateCostTextProperty = new Property<string>();
    private readonly Property<string> _privateRecoveryTimeProperty = new Property<string>();
    private readonly Property<string> _privateDonatePriceProperty = new Property<string>();
    private readonly Property<string> _privateRecoverButtonTextProperty = new Property<string>();
    private readonly Property<string> _privateDonateRecoverButtonTextProperty = new Property<string>();
    private readonly Property<bool> _privateCanRecoverProperty = new Property<bool>();
    private readonly Property<bool> _privateEffectVisibleProperty = new Property<bool>();

    public HospitalContent()
        : base("BuildingsPanel/Hospital/HospitalContent")
    {
    }

    public Property<string> CostTextProperty { get { return _privateCostTextProperty; } }
    public string CostText { get { return CostTextProperty.GetValue(); } set { CostTextProperty.SetValue(value); } }

    public Property<string> RecoveryTimeProperty { get { return _privateRecoveryTimeProperty; } }
    public string RecoveryTime { get { return RecoveryTimeProperty.GetValue(); } set { RecoveryTimeProperty.SetValue(value); } }

    public Property<string> DonatePriceProperty { get { return _privateDonatePriceProperty; } }
    public string DonatePrice { get { return DonatePriceProperty.GetValue(); } set { DonatePriceProperty.SetValue(value); } }

    public Property<string> RecoverButtonTextProperty { get { return _privateRecoverButtonTextProperty; } }
    public string RecoverButtonText { get { return RecoverButtonTextProperty.GetValue(); } set { RecoverButtonTextProperty.SetValue(value); } }

    public Property<string> DonateRecoverButtonTextProperty { get { return _privateDonateRecoverButtonTextProperty; } }
    public string DonateRecoverButtonText { get { return DonateRecoverButtonTextProperty.GetValue(); } set { DonateRecoverButtonTextProperty.SetValue(value); } }

    public Property<bool> CanRecoverProperty { get { return _privateCanRecoverProperty; } }
    public bool CanRecover { get { return CanRecoverProperty.GetValue(); } set { CanRecoverProperty.SetValue(value); } }

    public Property<bool> EffectVisibleProperty { get { return _privateEffectVisibleProperty; } }
    public bool EffectVisible { get { return EffectVisibleProperty.GetValue(); } set { EffectVisibleProperty.SetValue(value); } }

    protected override void CreateControls()
    {
        // The tab stretches in both directions to fill its parent.
        IsFlexibleWidth = IsFlexibleHeight = true;
        base.CreateControls();

        // Both heal buttons start with the same caption; only the price beside them differs.
        CostText = Language.Lazaret_Dialog.CostOfRecovery;
        RecoverButtonText = Language.Common.Heal;
        DonateRecoverButtonText = Language.Common.Heal;

        // Children are added in display order: spacer, running recovery, empty-list message,
        // capacity bar, unit list, price holder, spacer.
        AddChild(new VBorderSpacingControl(16));
        _progressBlock = new HospitalOverProgressBlock();
        // The progress block only asks to be shown or hidden; ProgressVisibilityHandler still
        // hides it while no recovery is queued.
        _progressBlock.VisibilityHandler += ProgressVisibilityHandler;
        _progressBlock.AnimationEffectVisibilityHandler += EffectVisibilityHandler;
        AddChild(_progressBlock);
        _messageBlock = new HospitalMessageBlock(Language.Lazaret_Dialog.JarlYouDontHaveWoundedWarriors);
        AddChild(_messageBlock);
        _capacityBlock = new HospitalCapacityBlock();
        _capacityBlock.SelectAllUnitsChanged += SelectAllUnitsHandler;
        AddChild(_capacityBlock);
        _scroll = new Scroll();
        AddChild(_scroll);
        _priceHolder = new BuildingImproveBlockPriceHolder();
        // A tap on the price holder goes the same way as the resource heal, which opens the shop
        // when the city is short.
        _priceHolder.OpenResource += RecoverClick;
        AddChild(_priceHolder);
        AddChild(new VBorderSpacingControl(11));

        // Both handlers ignore the update type and city id they receive and simply rebuild; Clean
        // removes these subscriptions.
        Core.Game.UnitsManager.RecoveryChanged += RecoveryChangedHandler;
        Core.Game.UnitsManager.RecoveryQueueChanged += RecoveryQueueChangedHandler;

        // FillUnits runs first so UpdateQueue's UpdateTotals sees the fresh, empty selection; both
        // end by recomputing the totals.
        FillUnits();
        UpdateQueue();
    }

    public override void Clean()
    {
        base.Clean();

        // Unsubscribing here stops a cleaned tab from rebuilding on later recovery events.
        Core.Game.UnitsManager.RecoveryChanged -= RecoveryChangedHandler;
        Core.Game.UnitsManager.RecoveryQueueChanged -= RecoveryQueueChangedHandler;
    }

    /// <summary>
    /// Counts chosen before the resource shop opened are put back once the tab shows again.
    /// </summary>
    protected override void Reset()
    {
        base.Reset();

        // Without panel data or the "selectedUnits" key, the counts set by FillUnits stay as they
        // are.
        if (Data == null || !Data.Contain("selectedUnits"))
        {
            return;
        }

        var selectedUnits = Data.Get<Dictionary<UnitId, int>>("selectedUnits");
        // The key is removed at once, so the saved counts are put back only on the first Reset
        // after they were stored.
        Data.Remove("selectedUnits");
        if (selectedUnits == null)
        {
            return;
        }

        // Rows whose unit id is missing from the saved dictionary keep their count, and saved ids
        // with no row are ignored.
        foreach (HospitalUnitItem item in _scroll.GetChilds<HospitalUnitItem>())
        {
            int count;
            if (selectedUnits.TryGetValue(item.UnitId, out count))
            {
                item.SelectedUnitsNumber = count;
            }
        }
    }

    /// <summary>
    /// Any recovery change rebuilds the whole list, which also drops every chosen count.
    /// </summary>
    private void RecoveryChangedHandler(UpdateTypes type, int cityId, List<UnitId> list)
    {
        FillUnits();
    }

    private void RecoveryQueueChangedHandler(UpdateTypes type, int cityId, List<int> list)
    {
        UpdateQueue();
    }

    private void ProgressVisibilityHandler(bool visible)
    {
        // A request to show is honoured only while the city has a queued recovery; a request to
        // hide always wins.
        _progressBlock.Visible = visible && DataHelper.GetRecoveryQueueData(Data.CityId) != null;
    }

    private void EffectVisibilityHandler(bool visible)
    {
        EffectVisible = visible;
    }

    /// <summary>
    /// One row per kind of wounded unit, all starting at zero.
    /// </summary>
    private void FillUnits()
    {
        // Rows and counts are cleared together so no count outlives its row.
        _scroll.CleanChilds();
        _selectedUnits.Clear();

        foreach (KeyValuePair<UnitId, int> pair in Core.Game.User.RecoveryUnits)
        {
            // Kinds with zero or fewer wounded get no row; for example {A: 3, B: 0} yields a
            // single row for A with a maximum of 3.
            if (pair.Value <= 0)
            {
                continue;
            }

            var item = new HospitalUnitItem(pair.Key, pair.Value);
            item.UnitsValueChanged += UnitsValueChangedHandler;
            _scroll.AddChild(item);
        }

        // The "no wounded warriors" message shows only when no row was added.
        _messageBlock.Visible = _scroll.ChildCount == 0;
        // With the selection just cleared, the totals drop to zero cost and time, and CanRecover
        // becomes false.
        UpdateTotals();
        Update();
    }

    /// <summary>
    /// The running recovery is shown above the list; its key goes into the panel data for the
    /// progress block's speed-up and cancel.
    /// </summary>
    private void UpdateQueue()
    {
        // The queue key is written only when a recovery is running; otherwise only the progress
        // block's visibility reflects the state.
        Data.RecoveryData queue = DataHelper.GetRecoveryQueueData(Data.CityId);
        if (queue != null)
        {
            Data.QueueKey = queue.QueueKey;
        }

        _progressBlock.Visible = queue != null;
        EffectVisible = queue != null;
        // CanRecover is false whenever a recovery is queued, so the totals are recomputed after
        // the queue changes.
        UpdateTotals();
    }

    private void UnitsValueChangedHandler(UnitId unitId, int count)
    {
        // The indexer adds a new unit or overwrites its previous count.
        _selectedUnits[unitId] = count;
        UpdateTotals();
    }

    /// <summary>
    /// Fills the units up to the hospital's free capacity, in list order.
    /// </summary>
    private void SelectAllUnitsHandler()
    {
        // The bonus sum from GetCapacity is spread over the rows in order; with 10 and row maxima
        // 4, 8 and 5 the rows get 4, 6 and 0.
        int free = GetCapacity();
        foreach (HospitalUnitItem item in _scroll.GetChilds<HospitalUnitItem>())
        {
            // Max with zero keeps a count from going negative when a row maximum or the capacity
            // is below zero.
            int count = System.Math.Max(0, System.Math.Min(item.MaxRecoverUnitsNumber, free));
            item.SelectedUnitsNumber = count;
            free -= count;
        }
    }

    private int GetCapacity()
    {
        // The cast drops any fraction of the bonus sum, so 12.7 becomes 12.
        return (int)DataHelper.GetBuildingBonusSum(BuildingType.Hospital, BuildingBonusType.HospitalCapacity, Data.CityId);
    }

    private int GetSelectedNumber()
    {
        int result = 0;
        foreach (KeyValuePair<UnitId, int> pair in _selectedUnits)
        {
            result += pair.Value;
        }
        return result;
    }

    /// <summary>
    /// Resources, time and gold of healing the chosen units, and the capacity bar.
    /// </summary>
    private void UpdateTotals()
    {
        int selected = GetSelectedNumber();
        // The capacity bar gets the chosen count, the total wounded count from DataHelper and the
        // hospital capacity.
        _capacityBlock.UpdateBlock(selected, DataHelper.GetRecoveryUnitsNumber(), GetCapacity());

        var resources = new Dictionary<ResourceType, int>();
        int time = 0;
        int money = 0;
        // Time and gold scale with the count of each unit and resources are summed by type; 3
        // units at 20 seconds and 5 gold each add 60 seconds and 15 gold.
        foreach (KeyValuePair<UnitId, RecoveryUnitObtainsData> pair in GetObtainsList())
        {
            Unit unit = Core.Game.Dictionary.Units[pair.Key];
            time += DataHelper.GetTrainTimeForHospital(unit) * pair.Value.Count;
            // A negative gold price per unit counts as zero.
            money += System.Math.Max(0, DataHelper.GetUpgradeMoneyForHospital(unit)) * pair.Value.Count;
            if (pair.Value.Resources == null)
            {
                continue;
            }
            foreach (KeyValuePair<ResourceType, int> resource in pair.Value.Resources)
            {
                int value;
                // TryGetValue leaves the value at 0 when the type is not yet present, so the first
                // amount of each type starts from zero.
                resources.TryGetValue(resource.Key, out value);
                resources[resource.Key] = value + resource.Value;
            }
        }

        // Only these five resource types reach the price holder; amounts of any other type are
        // summed but not shown.
        int food, wood, metal, stone, silver;
        resources.TryGetValue(ResourceType.Food, out food);
        resources.TryGetValue(ResourceType.Wood, out wood);
        resources.TryGetValue(ResourceType.Metal, out metal);
        resources.TryGetValue(ResourceType.Stone, out stone);
        resources.TryGetValue(ResourceType.Silver, out silver);
        _priceHolder.SetPrices(food, wood, metal, stone, silver);

        RecoveryTime = Helper.SecondsToString(time, " ");
        DonatePrice = Helper.FormatNumberWithSeparator(money);
        // Healing is allowed only with at least one unit chosen and no recovery already queued in
        // the city.
        CanRecover = selected > 0 && DataHelper.GetRecoveryQueueData(Data.CityId) == null;
    }

    /// <summary>
    /// Cost entries per unit id for positive counts only; the same list goes to the resource shop
    /// when the city is short.
    /// </summary>
    private Dictionary<UnitId, RecoveryUnitObtainsData> GetObtainsList()
    {
        var result = new Dictionary<UnitId, RecoveryUnitObtainsData>();
        foreach (KeyValuePair<UnitId, int> pair in _selectedUnits)
        {
            if (pair.Value > 0)
            {
                result[pair.Key] = new RecoveryUnitObtainsData(Core.Game.Dictionary.Units[pair.Key], pair.Value);
            }
        }
        return result;
    }

    /// <summary>
    /// Unit ids with positive counts only; this is the dictionary sent to the server.
    /// </summary>
    private Dictionary<UnitId, int> GetChosenUnits()
    {
        var result = new Dictionary<UnitId, int>();
        foreach (KeyValuePair<UnitId, int> pair in _selectedUnits)
        {
            if (pair.Value > 0)
            {
                result[pair.Key] = pair.Value;
            }
        }
        return result;
    }

    /// <summary>
    /// Heals the chosen units for resources; missing resources open the resource shop first.
    /// </summary>
    public void RecoverClick()
    {
        var units = GetChosenUnits();
        // Nothing happens when nothing is chosen or when the units manager's recovery check fails.
        if (units.Count == 0 || !Core.Game.UnitsManager.CheckRecoveryUnits())
        {
            return;
        }

        var obtainsList = GetObtainsList();
        // Each unit's resource amounts are compared one by one with the city's stock; the first
        // shortfall opens the shop with the full cost list and nothing is sent.
        foreach (KeyValuePair<UnitId, RecoveryUnitObtainsData> pair in obtainsList)
        {
            if (pair.Value.Resources == null)
            {
                continue;
            }
            foreach (KeyValuePair<ResourceType, int> resource in pair.Value.Resources)
            {
                if (resource.Value > DataHelper.GetResourceCount(resource.Key, Data.CityId))
                {
                    PanelManager.OpenResourceBuyPanel(Data.CityId, obtainsList);
                    return;
                }
            }
        }

        // Virtual obtain type pays with the city's resources.
        Core.Server.Recovery.Recover(Data.CityId, units, ObtainType.Virtual);
    }

    /// <summary>
    /// Heals the chosen units at once for gold.
    /// </summary>
    public void DonateRecoverClick()
    {
        var units = GetChosenUnits();
        if (units.Count == 0 || !Core.Game.UnitsManager.CheckRecoveryUnits())
        {
            return;
        }

        // Gold is recomputed from the chosen units with the same per-unit rule as UpdateTotals, so
        // it matches the shown gold price.
        int money = 0;
        foreach (KeyValuePair<UnitId, int> pair in units)
        {
            money += System.Math.Max(0, DataHelper.GetUpgradeMoneyForHospital(Core.Game.Dictionary.Units[pair.Key])) * pair.Value;
        }

        // Only a strictly smaller balance opens the not-enough-gold dialog; an equal balance is
        // enough.
        if (Core.Game.User.Money < money)
        {
            PanelManager.OpenNotEnoughtMoneyDialog();
            return;
        }

        Core.Server.Recovery.Recover(Data.CityId, units, ObtainType.Money);
    }
}
