/*
 * Lets the player choose how many of one unit to train and sends the order. The slider, buttons,
 * text input and game-data events all lead to UpdateValues. The two flags tell it whether to trust
 * the count (after buttons, input or data updates) or the slider position (after a drag), and it
 * clears both once the other side is synced. ImproveClick and DonateImproveClick check the unit
 * and count again before Train sends the purchase and goes back. The handlers are attached in
 * CreateControls and must be detached in Clean.
 */
using Braredex.Vikings.Server.API.Dictionary;
using EZData;
using UnityEngine;

/// <summary>
/// Block for training the unit in Data "unitId": the slider, plus/minus buttons and text input
/// choose the count, up to the barracks' training limit; prices, time and gold follow the count.
/// Hidden while the unit's requirements are unmet or the unit is already in training. A count
/// chosen before a trip to the resource shop comes back in Data "selectedUnits".
/// </summary>
public class BarrackTrainBlock : ImproveBlock
{
    /// <summary>
    /// Child that lists the five resource prices, silver included; UpdateValues does nothing until
    /// CreateControls has created it.
    /// </summary>
    private UnitTrainBlockPriceHolder _priceHolder;
    /// <summary>
    /// When either flag is set, UpdateValues takes SelectedUnitsNumber as given and moves the
    /// slider to match; when both are clear, it reads the count from the slider.
    /// </summary>
    private bool _isUpdateByButtons;
    private bool _isUpdateByInput;

    private readonly Property<int> _privateSelectedUnitsNumberProperty = new Property<int>();
    private readonly Property<int> _privateMaxUnitsNumberProperty = new Property<int>();
    private readonly Property<float> _privateSliderValueProperty = new Property<float>();
    private readonly Property<int> _privateSliderStepsProperty = new Property<int>();
    private readonly Property<string> _privateUnitsValueProperty = new Property<string>();
    private readonly Property<string> _privateSelectedUnitsTextProperty = new Property<string>();

    public BarrackTrainBlock()
        : base("BuildingsPanel/Barrack/Unit/BarrackTrainUnitBlock")
    {
    }

    public Property<int> SelectedUnitsNumberProperty { get { return _privateSelectedUnitsNumberProperty; } }
    public int SelectedUnitsNumber { get { return SelectedUnitsNumberProperty.GetValue(); } set { SelectedUnitsNumberProperty.SetValue(value); } }

    public Property<int> MaxUnitsNumberProperty { get { return _privateMaxUnitsNumberProperty; } }
    public int MaxUnitsNumber { get { return MaxUnitsNumberProperty.GetValue(); } set { MaxUnitsNumberProperty.SetValue(value); } }

    public Property<float> SliderValueProperty { get { return _privateSliderValueProperty; } }
    public float SliderValue { get { return SliderValueProperty.GetValue(); } set { SliderValueProperty.SetValue(value); } }

    public Property<int> SliderStepsProperty { get { return _privateSliderStepsProperty; } }
    public int SliderSteps { get { return SliderStepsProperty.GetValue(); } set { SliderStepsProperty.SetValue(value); } }

    public Property<string> UnitsValueProperty { get { return _privateUnitsValueProperty; } }
    public string UnitsValue { get { return UnitsValueProperty.GetValue(); } set { UnitsValueProperty.SetValue(value); } }

    public Property<string> SelectedUnitsTextProperty { get { return _privateSelectedUnitsTextProperty; } }
    public string SelectedUnitsText { get { return SelectedUnitsTextProperty.GetValue(); } set { SelectedUnitsTextProperty.SetValue(value); } }

    public override Point PreferableSize { get { return new Point(768, 420); } }

    private DictionaryInfo.Unit Unit
    {
        get
        {
            // Looked up again on each access from Data "unitId"; for an unknown id TryGetValue
            // leaves null, which hides the block in UpdateValues and makes both train clicks do
            // nothing.
            UnitId unitId = Data.Get<UnitId>("unitId");
            DictionaryInfo.Unit unit;
            Core.Game.Dictionary.Units.TryGetValue(unitId, out unit);
            return unit;
        }
    }

    protected override void CreateControls()
    {
        _priceHolder = new UnitTrainBlockPriceHolder();
        AddChild(_priceHolder);

        ImproveText = Language.Units_Dialog.TrainCost;
        LeftText = Language.Units_Dialog.TrainForResources;
        RightText = Language.Units_Dialog.SaveOnResourcesAndTime;
        ImproveButtonText = Language.Common.Train;
        DonateImproveButtonText = Language.Common.TrainNow;

        // Starts at one unit unless a count was saved in Data; the key is removed so that count is
        // restored only once.
        SelectedUnitsNumber = 1;
        if (Data.Contain("selectedUnits"))
        {
            SelectedUnitsNumber = Data.Get<int>("selectedUnits");
            Data.Remove("selectedUnits");
        }
        // Makes the first UpdateValues keep this count and move the slider to it, instead of
        // reading the untouched slider.
        _isUpdateByButtons = true;

        base.CreateControls();

        // Attached after base.CreateControls, so property changes made during the base setup reach
        // neither handler.
        SliderValueProperty.OnChange += SliderValuePropertyOnChange;
        SelectedUnitsNumberProperty.OnChange += SelectedUnitInputHandler;
    }

    public override void Clean()
    {
        base.Clean();
        // Detached to match CreateControls, so a rebuilt block does not keep a second copy of each
        // handler.
        SliderValueProperty.OnChange -= SliderValuePropertyOnChange;
        SelectedUnitsNumberProperty.OnChange -= SelectedUnitInputHandler;
    }

    public void MinusClick()
    {
        SelectedUnitsNumber -= 1;
        // Only a lower bound; PlusClick can step past the limit, and UpdateValues then clamps the
        // count back down.
        if (SelectedUnitsNumber < 1)
            SelectedUnitsNumber = 1;
        _isUpdateByButtons = true;
        UpdateValues();
        SoundManager.Instance.PlaySoundByName("click_base", false);
    }

    public void PlusClick()
    {
        SelectedUnitsNumber += 1;
        _isUpdateByButtons = true;
        UpdateValues();
        SoundManager.Instance.PlaySoundByName("click_base", false);
    }

    public void ClearInput()
    {
        // UpdateValues leaves zero as is: the slider goes to 0, the count text and prices are
        // empty, and both train clicks return early.
        SelectedUnitsNumber = 0;
        _isUpdateByInput = true;
        UpdateValues();
    }

    private void SliderValuePropertyOnChange()
    {
        // Slider changes made by UpdateValues itself are ignored to avoid a feedback loop.
        if (_isUpdateByButtons || _isUpdateByInput)
            return;
        UpdateValues();
    }

    private void SelectedUnitInputHandler()
    {
        if (_isUpdateByButtons || _isUpdateByInput)
            return;
        // A count typed in by the player is trusted over the slider for this update.
        _isUpdateByInput = true;
        UpdateValues();
    }

    protected override void BuildingsUpdated()
    {
        base.BuildingsUpdated();
        // Game data changed, so the limit and prices are recomputed while the current count is
        // kept, or clamped if the limit fell.
        _isUpdateByButtons = true;
        UpdateValues();
    }

    protected override void ResearchUpdated()
    {
        base.ResearchUpdated();
        _isUpdateByButtons = true;
        UpdateValues();
    }

    protected override void UnitsUpdated()
    {
        base.UnitsUpdated();
        _isUpdateByButtons = true;
        UpdateValues();
    }

    protected override void CityUpdated(int cityId)
    {
        base.CityUpdated(cityId);
        _isUpdateByButtons = true;
        UpdateValues();
    }

    /// <summary>
    /// Keeps the count and the slider in step, clamps the count to the training limit, and
    /// refreshes prices, time and gold for the count.
    /// </summary>
    private void UpdateValues()
    {
        // Property events can arrive before CreateControls has run or after the block has lost its
        // data.
        if (Data == null || _priceHolder == null)
        {
            return;
        }

        DictionaryInfo.Unit unit = Unit;
        if (unit == null)
        {
            Visible = false;
            return;
        }

        DictionaryInfo.Condition condition = DataHelper.GetUpgradeProblems(Data.CityId, unit, 1);
        if ((condition != null && condition.Requirements.Count > 0) || DataHelper.GetUnitQueueData(Data.CityId, unit.Id) != null)
        {
            Visible = false;
            return;
        }
        Visible = true;

        CityData city = Core.Game.User.GetCity(Data.CityId);
        // CanImprove is off while any unit of any type is in the city's training queue.
        CanImprove = city.UnitsQueue.Count == 0;

        // The limit is the barracks' training-count bonus summed over the city and is never below
        // 1, so the slider division below is never by zero.
        MaxUnitsNumber = Mathf.Max(1, (int)DataHelper.GetBuildingBonusSum(DictionaryInfo.BuildingType.Barracks,
            DictionaryInfo.BuildingBonusType.NumberOfUnitsInTraining, Data.CityId));
        // One step more than the limit gives slider positions 0 through MaxUnitsNumber.
        SliderSteps = MaxUnitsNumber + 1;
        if (!_isUpdateByButtons && !_isUpdateByInput)
        {
            // Example: with a limit of 10 and the slider at 0.34, RoundToInt(3.4) gives 3 units.
            SelectedUnitsNumber = Mathf.RoundToInt(SliderValue * MaxUnitsNumber);
        }
        else
        {
            if (SelectedUnitsNumber > MaxUnitsNumber)
            {
                SelectedUnitsNumber = MaxUnitsNumber;
            }
            // Example: plus pressed up to 11 with a limit of 10 is clamped to 10 and puts the
            // slider at 1.0; a count of 4 puts it at 0.4.
            SliderValue = (float)SelectedUnitsNumber / MaxUnitsNumber;
        }
        // Cleared so that the next event that sets no flag, a slider drag, is again read from the
        // slider.
        _isUpdateByButtons = false;
        _isUpdateByInput = false;

        // Clamped at zero only for the maths below; the count property itself stays unchanged.
        int count = Mathf.Max(SelectedUnitsNumber, 0);
        UnitsValue = Helper.FormatNumberWithSeparator(MaxUnitsNumber, 0, ",");
        SelectedUnitsText = count > 0 ? Helper.FormatNumberWithSeparator(count, 0, ",") : string.Empty;

        // Each per-unit price is floored at zero and then multiplied by the count: 20 food per
        // unit for 5 units gives 100.
        int food = Mathf.Max(0, DataHelper.GetUpgradePrice(unit, ResourceType.Food)) * count;
        int wood = Mathf.Max(0, DataHelper.GetUpgradePrice(unit, ResourceType.Wood)) * count;
        int metal = Mathf.Max(0, DataHelper.GetUpgradePrice(unit, ResourceType.Metal)) * count;
        int stone = Mathf.Max(0, DataHelper.GetUpgradePrice(unit, ResourceType.Stone)) * count;
        int silver = Mathf.Max(0, DataHelper.GetUpgradePrice(unit, ResourceType.Silver)) * count;
        FoodPrice = GetPriceValue(ResourceType.Food, food);
        WoodPrice = GetPriceValue(ResourceType.Wood, wood);
        MetalPrice = GetPriceValue(ResourceType.Metal, metal);
        StonePrice = GetPriceValue(ResourceType.Stone, stone);
        // Only resources with a non-zero total are shown; silver appears only in the price holder
        // and has no price property.
        _priceHolder.SetPriceItems(food > 0, wood > 0, metal > 0, stone > 0, silver > 0);
        _priceHolder.SetPrices(food, wood, metal, stone, silver);

        // Research and the manor's training bonus shorten the time as percentages added together.
        float bonus = DataHelper.GetTrainCostBonus(unit) + DataHelper.GetBuildingBonusSum(DictionaryInfo.BuildingType.Manor,
            DictionaryInfo.BuildingBonusType.UnitsTrainingSpeedUp, Data.CityId);
        // Example: 60 s per unit, 10 units and a 20 percent bonus give 600 / 1.2 = 500 s.
        float time = DataHelper.GetTrainTime(unit) * count / (1 + bonus * 0.01f);
        ImproveTime = Helper.SecondsToString(time, " ");
        // Gold per unit times the count, with the per-unit value floored at zero.
        DonatePrice = Helper.FormatNumberWithSeparator(Mathf.Max(0, DataHelper.GetUpgradeMoney(unit)) * count);
    }

    /// <summary>
    /// Trains for resources; missing resources open the resource shop for the chosen count.
    /// </summary>
    public override void ImproveClick()
    {
        base.ImproveClick();
        DictionaryInfo.Unit unit = Unit;
        // Does nothing for an unknown unit, a count of zero or less, or while
        // Server.BasePlugin.IsWaitCommand is set.
        if (unit == null || SelectedUnitsNumber <= 0 || Server.BasePlugin.IsWaitCommand)
        {
            return;
        }

        // Checked with the chosen count, so a shortage for the whole batch opens the shop with
        // that same count.
        DictionaryInfo.Condition condition = DataHelper.GetUpgradeProblems(Data.CityId, unit, SelectedUnitsNumber);
        if (condition != null && condition.Prices.Count > 0)
        {
            PanelManager.OpenResourceBuyPanel(Data.CityId, unit.Obtains, SelectedUnitsNumber);
            return;
        }

        Train(unit, ObtainType.Virtual);
    }

    /// <summary>
    /// Trains at once for gold.
    /// </summary>
    public override void DonateImproveClick()
    {
        base.DonateImproveClick();
        DictionaryInfo.Unit unit = Unit;
        if (unit == null || SelectedUnitsNumber <= 0 || Server.BasePlugin.IsWaitCommand)
        {
            return;
        }

        // Unlike DonatePrice, this total is not floored, so a negative per-unit value leads to the
        // not-enough-gold dialog.
        int price = DataHelper.GetUpgradeMoney(unit) * SelectedUnitsNumber;
        if (price < 0 || Core.Game.User.Money < price)
        {
            PanelManager.OpenNotEnoughtMoneyDialog(this, Language.Units_Dialog.CantTrainByDonateNotEnoughMoney);
            return;
        }

        Train(unit, ObtainType.Money);
    }

    /// <summary>
    /// Sends the order, marks the barracks panel to show its training tab, and closes the unit.
    /// </summary>
    private void Train(DictionaryInfo.Unit unit, ObtainType obtainType)
    {
        Core.Server.Unit.Buy(Data.CityId, unit.Id, SelectedUnitsNumber, obtainType);

        // If no BuildingPanel is found, the order is still sent and the panel still goes back.
        var barracks = PanelManager.Instance.GetPanelByType(typeof(BuildingPanel));
        if (barracks != null)
        {
            barracks.Data.Set("unitsTrainingSuccess", true);
        }
        PanelManager.Back();
    }
}
