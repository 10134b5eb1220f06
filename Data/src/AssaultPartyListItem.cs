/*
 * A list row for one slot of a joint assault, built by CreateControls in one of three states:
 * Filled with a party, Free to join, or Blocked until unlocked. Clicking a filled row toggles an
 * expanded view with a hero row, one row per unit and, where the viewer may act, a remove-member
 * row. The main button on free or blocked rows opens either the send panel or the unlock dialog.
 * While filled, FrameUpdate refreshes a countdown each frame, and AssaultManager party updates
 * merge into the shown data. Clean unsubscribes from those updates.
 */
using System;
using Data;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

/// <summary>
/// The view for AssaultParty control.
/// </summary>
public class AssaultPartyListItem : DynamicControl
{
    #region enums

    /// <summary>
    /// Filled rows show a party; Free rows can be joined through ButtonClick; Blocked rows lead to
    /// the unlock dialog.
    /// </summary>
    public enum PartyItemState
    {
        Filled,
        Free,
        Blocked
    }

    #endregion

    #region fields & properties

    /// <summary>
    /// Raised at the end of every Click on a filled row, after the expand or collapse, with this
    /// row's party data.
    /// </summary>
    public ParameterHandler<AssaultPartyData> Clicked;
    AssaultPartyData _partyData;
    AssaultData _assaultData;
    bool _progressLeftToRight;

    DateTime _changeStatusTime;
    DateTime _createTime;
    DateTime _currentTime;
    PartyItemState _itemState;
    /// <summary>
    /// Zero-based slot position; CreateControls shows it one-based as Number.
    /// </summary>
    int _index;
    bool _isUserInAssault;

    private readonly EZData.Property<bool> _privateClickEffectEnableProperty = new EZData.Property<bool>();

    public EZData.Property<bool> ClickEffectEnableProperty
    {
        get { return _privateClickEffectEnableProperty; }
    }

    public bool ClickEffectEnable
    {
        get
        {
            return ClickEffectEnableProperty.GetValue();
        }
        set
        {
            ClickEffectEnableProperty.SetValue(value);
        }
    }

    private readonly EZData.Property<float> _privateProgressValueProperty = new EZData.Property<float>();

    public EZData.Property<float> ProgressValueProperty
    {
        get { return _privateProgressValueProperty; }
    }

    public float ProgressValue
    {
        get
        {
            return ProgressValueProperty.GetValue();
        }
        set
        {
            ProgressValueProperty.SetValue(value);
        }
    }

    private readonly EZData.Property<string> _privateProgressStringProperty = new EZData.Property<string>();

    public EZData.Property<string> ProgressStringProperty
    {
        get { return _privateProgressStringProperty; }
    }

    public string ProgressString
    {
        get
        {
            return ProgressStringProperty.GetValue();
        }
        set
        {
            ProgressStringProperty.SetValue(value);
        }
    }

    private readonly EZData.Property<Texture2D> _privateImageProperty = new EZData.Property<Texture2D>();

    public EZData.Property<Texture2D> ImageProperty
    {
        get { return _privateImageProperty; }
    }

    public Texture2D Image
    {
        get
        {
            return ImageProperty.GetValue();
        }
        set
        {
            ImageProperty.SetValue(value);
        }
    }

    private readonly EZData.Property<Vector3> _privateProgressSliderPositionProperty = new EZData.Property<Vector3>();

    public EZData.Property<Vector3> ProgressSliderPositionProperty
    {
        get { return _privateProgressSliderPositionProperty; }
    }

    public Vector3 ProgressSliderPosition
    {
        get
        {
            return ProgressSliderPositionProperty.GetValue();
        }
        set
        {
            ProgressSliderPositionProperty.SetValue(value);
        }
    }

    private readonly EZData.Property<Vector3> _privateProgressSliderScaleProperty = new EZData.Property<Vector3>();

    public EZData.Property<Vector3> ProgressSliderScaleProperty
    {
        get { return _privateProgressSliderScaleProperty; }
    }

    public Vector3 ProgressSliderScale
    {
        get
        {
            return ProgressSliderScaleProperty.GetValue();
        }
        set
        {
            ProgressSliderScaleProperty.SetValue(value);
        }
    }

    private readonly EZData.Property<string> _privatePlayerNameProperty = new EZData.Property<string>();

    public EZData.Property<string> PlayerNameProperty
    {
        get { return _privatePlayerNameProperty; }
    }

    public string PlayerName
    {
        get
        {
            return PlayerNameProperty.GetValue();
        }
        set
        {
            PlayerNameProperty.SetValue(value);
        }
    }

    private readonly EZData.Property<string> _privateWarriorsCountProperty = new EZData.Property<string>();

    public EZData.Property<string> WarriorsCountProperty
    {
        get { return _privateWarriorsCountProperty; }
    }

    public string WarriorsCount
    {
        get
        {
            return WarriorsCountProperty.GetValue();
        }
        set
        {
            WarriorsCountProperty.SetValue(value);
        }
    }

    private readonly EZData.Property<bool> _privateArrowDownProperty = new EZData.Property<bool>();

    public EZData.Property<bool> ArrowDownProperty
    {
        get { return _privateArrowDownProperty; }
    }

    public bool ArrowDown
    {
        get
        {
            return ArrowDownProperty.GetValue();
        }
        set
        {
            ArrowDownProperty.SetValue(value);
        }
    }

    private readonly EZData.Property<int> _privateNumberProperty = new EZData.Property<int>();

    public EZData.Property<int> NumberProperty
    {
        get { return _privateNumberProperty; }
    }

    public int Number
    {
        get
        {
            return NumberProperty.GetValue();
        }
        set
        {
            NumberProperty.SetValue(value);
        }
    }

    private readonly EZData.Property<bool> _privatePlaceFilledProperty = new EZData.Property<bool>();

    public EZData.Property<bool> PlaceFilledProperty
    {
        get { return _privatePlaceFilledProperty; }
    }

    public bool PlaceFilled
    {
        get
        {
            return PlaceFilledProperty.GetValue();
        }
        set
        {
            PlaceFilledProperty.SetValue(value);
        }
    }

    private readonly EZData.Property<string> _privateDescriptionProperty = new EZData.Property<string>();

    public EZData.Property<string> DescriptionProperty
    {
        get { return _privateDescriptionProperty; }
    }

    public string Description
    {
        get
        {
            return DescriptionProperty.GetValue();
        }
        set
        {
            DescriptionProperty.SetValue(value);
        }
    }

    private readonly EZData.Property<string> _privateButtonCaptionProperty = new EZData.Property<string>();

    public EZData.Property<string> ButtonCaptionProperty
    {
        get { return _privateButtonCaptionProperty; }
    }

    public string ButtonCaption
    {
        get
        {
            return ButtonCaptionProperty.GetValue();
        }
        set
        {
            ButtonCaptionProperty.SetValue(value);
        }
    }

    private readonly EZData.Property<string> _privateNotFilledImageProperty = new EZData.Property<string>();

    public EZData.Property<string> NotFilledImageProperty
    {
        get { return _privateNotFilledImageProperty; }
    }

    public string NotFilledImage
    {
        get
        {
            return NotFilledImageProperty.GetValue();
        }
        set
        {
            NotFilledImageProperty.SetValue(value);
        }
    }

    private readonly EZData.Property<bool> _privateProgressVisibleProperty = new EZData.Property<bool>();

    public EZData.Property<bool> ProgressVisibleProperty
    {
        get { return _privateProgressVisibleProperty; }
    }

    public bool ProgressVisible
    {
        get
        {
            return ProgressVisibleProperty.GetValue();
        }
        set
        {
            ProgressVisibleProperty.SetValue(value);
        }
    }

    private readonly EZData.Property<string> _privateWarriorsIsHereAndWaitingProperty = new EZData.Property<string>();

    public EZData.Property<string> WarriorsIsHereAndWaitingProperty
    {
        get { return _privateWarriorsIsHereAndWaitingProperty; }
    }

    public string WarriorsIsHereAndWaiting
    {
        get
        {
            return WarriorsIsHereAndWaitingProperty.GetValue();
        }
        set
        {
            WarriorsIsHereAndWaitingProperty.SetValue(value);
        }
    }

    private readonly EZData.Property<bool> _privateButtonDisabledProperty = new EZData.Property<bool>();

    public EZData.Property<bool> ButtonDisabledProperty
    {
        get { return _privateButtonDisabledProperty; }
    }

    public bool ButtonDisabled
    {
        get
        {
            return ButtonDisabledProperty.GetValue();
        }
        set
        {
            ButtonDisabledProperty.SetValue(value);
        }
    }

    #endregion

    #region .ctor

    /// <summary>
    /// Without an explicit state the row starts Blocked. The party may be null for empty slots, and
    /// UserId allows for that.
    /// </summary>
    public AssaultPartyListItem(AssaultPartyData party, AssaultData assaultassault, int index, PartyItemState itemState = PartyItemState.Blocked, bool isUserInAssault = false)
        : base("Assault/AssaultMemberInfo")
    {
        _index = index;
        _partyData = party;
        _assaultData = assaultassault;
        _itemState = itemState;
        _isUserInAssault = isUserInAssault;
    }

    #endregion

    #region methods

    #region public methods
    public void PressStart()
    {
        ClickEffectEnable = true;
    }

    public void PressEnd()
    {
        ClickEffectEnable = false;
    }

    public void Click()
    {
        // Free and Blocked rows have no details to expand, so clicks on them are ignored.
        if (_itemState != PartyItemState.Filled)
            return;

        // ArrowDown doubles as the expanded flag: true means the detail rows are being added,
        // false means they are being cleared.
        ArrowDown = !ArrowDown;

        if (ArrowDown)
        {
            // The hero row is optional; unit rows follow it, one per entry in UnitList.
            if (_partyData.Hero != null)
            {
                AddChild(new AssaultPartyUnitInfo(type: AssaultPartyUnitInfo.PanelType.Hero,
                    heroData: _partyData.Hero));
            }

            foreach (var unit in _partyData.UnitList)
            {
                AddChild(new AssaultPartyUnitInfo(unit, type: AssaultPartyUnitInfo.PanelType.Warrior), -1);
            }

            // The remove row appears only for the assault creator or for the owner of this party.
            // It is withheld from the creator's own party, so the creator cannot be removed this
            // way.
            if (_assaultData.UserCreator.Id == Core.Game.User.Id || _partyData.User.Id == Core.Game.User.Id)
            {
                if (_partyData.User.Id != _assaultData.UserCreator.Id)
                {
                    var removeMemberControl = new AssaultPartyRemoveMember();
                    removeMemberControl.Clicked += RemoveMemberClickHandler;
                    AddChild(removeMemberControl);
                }
            }
        }
        else
        {
            // Collapsing drops every child row and sets the widget height back to 123.
            CleanChilds();
            Instance.GetComponent<UIWidget>().height = 123;
        }
        Update();

        if (Clicked != null)
            Clicked(_partyData);
    }

    public void ButtonClick()
    {
        // Joining needs both a free slot and a march that MarchManager allows from the current
        // city. The send panel targets the creator's location and carries the march type, the
        // assault and its TimeId as start time.
        if (_itemState == PartyItemState.Free && MarchManager.CanSendMarch(Core.Game.User.CurrentCityId))
        {
            var data = new PanelData();
            data.CityId = Core.Game.User.CurrentCityId;
            data.WorldLocation = new WorldLocationData(_assaultData.UserCreator.Location.Point, _assaultData.UserCreator.Location, 0);
            data.Set("marchType", MarchType.Assault);
            data.Set("assaultData", _assaultData);
            data.Set("startTime", _assaultData.TimeId);
            PanelManager.Instance.OpenPanel(typeof(WorldSendAssaultPanel), data);
        }
        else if (_itemState == PartyItemState.Blocked)
        {
            // Blocked slots open the unlock dialog for this assault; filled slots do nothing here.
            var data = new PanelData();
            data.Set("assaultData", _assaultData);
            PanelManager.Instance.OpenPanel(typeof(UnlockAssaultSlotDialog), data);
        }
    }
    #endregion

    /// <summary>
    /// Returns 0 for rows without party data, such as free or blocked slots.
    /// </summary>
    public int UserId
    {
        get
        {
            if (_partyData != null)
                return _partyData.User.Id;
            return 0;
        }
    }

    /// <summary>
    /// Width is fixed at 718; only the height comes from the base size, so it can grow as detail
    /// rows are added.
    /// </summary>
    public override Point PreferableSize
    {
        get
        {
            var result = base.PreferableSize;
            return new Point(718, result.Y, 0);
        }
    }

    #endregion

    #region overridden methods

    /// <summary>
    /// Points the content transform at the prefab child named Table instead of the root.
    /// </summary>
    protected override Transform ContentTransform
    {
        get { return Instance.transform.Find("Table"); }
    }



    #endregion

    #region non public methods

    /// <summary>
    /// Mirrors the progress slider. Left-to-right gives scale x of 1 and forces position x
    /// negative; otherwise scale x is -1 and x is positive. For example, x of 50 becomes -50 when
    /// set to true.
    /// </summary>
    protected bool ProgressLeftToRight
    {
        get { return _progressLeftToRight; }
        set
        {
            _progressLeftToRight = value;
            ProgressSliderScale = new Vector3(_progressLeftToRight ? 1 : -1, 1, 1);
            var l = ProgressSliderPosition;
            ProgressSliderPosition = new Vector3(Mathf.Abs(l.x) * (_progressLeftToRight ? -1 : 1), l.y, l.z);
        }
    }

    /// <summary>
    /// Turns this row into a free slot in place: the state changes, detail rows are cleared, the
    /// height is set back to 123, and the controls are rebuilt for the Free state.
    /// </summary>
    public void RemoveUser()
    {
        _itemState = PartyItemState.Free;
        CleanChilds();
        Instance.GetComponent<UIWidget>().height = 123;
        CreateControls();
    }

    public override void Clean()
    {
        base.Clean();
        // Pairs with the subscription made at the end of CreateControls.
        Core.Game.AssaultManager.AssaultPartyUpdate -= AssaultPartyUpdateHandler;
    }

    protected override void FrameUpdate()
    {
        base.FrameUpdate();

        // Only filled rows have a party timer to tick.
        if (_itemState != PartyItemState.Filled)
            return;

        UpdateTime();
    }

    protected virtual void UpdateTime()
    {
        // Skipped while the panel is being cleaned up, when the bound properties are being torn
        // down.
        if (IsPanelCleaning) return;
        ProgressString = Helper.SecondsToString(_partyData.RemainingTime, " ");

        // The bracketed hex is an NGUI color tag closed by [-]. The first color is chosen when
        // this party needs longer than the assault has left.
        ProgressString = (_partyData.RemainingTime > _assaultData.RemainingTime ? "[8D0802]" : "[FFE49C]") +
                          ProgressString + "[-]";
        // Fraction of the party's time already elapsed. For example, 30 remaining of 120 total
        // gives 1 - 0.25 = 0.75.
        ProgressValue = 1 - (float)_partyData.RemainingTime / _partyData.TotalTime;

        UpdateProgressState();
    }


    protected override void CreateControls()
    {
        PlaceFilled = _itemState == PartyItemState.Filled;
        Number = _index + 1;
        WarriorsIsHereAndWaiting = Language.OnslaughtMoreDetailed_Dialog.ForcesArrivedAndAwaitBeginningOfOnslaught;

        if (!PlaceFilled)
        {
            // Free and Blocked slots get matching description, caption and placeholder image from
            // the same state test.
            Description = _itemState == PartyItemState.Free
                              ? Language.OnslaughtMoreDetailed_Dialog.YouCanSendYourForcesAndTakePartInJointOnslaught
                              : Language.OnslaughtMoreDetailed_Dialog.YouCanDeblockThisSlotForOneMoreJarl;

            ButtonCaption = _itemState == PartyItemState.Free ? Language.Common.Participate : Language.Common.Unlock;

            NotFilledImage = _itemState == PartyItemState.Free ? "tile_unknown" : "lock_1";
            // The button is disabled on a free slot when the user already takes part, and on every
            // empty slot once the assault has ended.
            if ((_isUserInAssault && _itemState == PartyItemState.Free ) || _assaultData.Status == Braredex.Vikings.Server.API.Dictionary.AssaultStatus.Ended)
            {
                ButtonDisabled = true;
            }
        }
        else
        {
            PlayerName = _partyData.User.Name;

            var avatar = _partyData.User.Photo;
            // An empty photo falls back to the default avatar resource. A value containing "http"
            // is fetched by Helper into ImageProperty; any other value is loaded as a Resources
            // path.
            avatar = string.IsNullOrEmpty(avatar) ? "GUI/Avatars/avatar_0" : avatar;
            if (avatar.IndexOf("http") >= 0)
            {
                Helper.GetUserFBAvatar(avatar, ImageProperty);
            }
            else
            {
                Image = Resources.Load<Texture2D>(avatar);
            }

            UpdateData();
        }



        // A result of zero or less means the assault has no room for more units, so the button is
        // disabled in every state.
        var max = GetMaxMarchUnit(Data.CityId);
        if (max <= 0)
        {
            ButtonDisabled = true;
        }


        // Subscribed on every CreateControls call; Clean removes it.
        Core.Game.AssaultManager.AssaultPartyUpdate += AssaultPartyUpdateHandler;
    }

    /// <summary>
    /// The result is the assault's remaining unit room, MaxUnits minus CurrentUnits. For example,
    /// 5000 and 4200 give 800.
    /// </summary>
    protected int GetMaxMarchUnit(int CityId)
    {
        var addObj = DataHelper.GetBuildingBonus(DictionaryInfo.BuildingType.MilitaryBlock, DictionaryInfo.BuildingBonusType.AssaultMaxUnits, Core.Game.User.CurrentCity.Id);
        addObj = _assaultData.MaxUnits - _assaultData.CurrentUnits;
        return (int)addObj;
    }

    protected void UpdateData()
    {
        // Shows this party's unit count against the assault's MaxUnits, wrapped in NGUI color and
        // bold tags, with numbers grouped by a space separator.
        WarriorsCount =
            "[553615]" + Language.WarBloc_Dialog.Forces + " [b][8E0802]" +
            Helper.FormatNumberWithSeparator(_partyData.UnitCount, 0, " ") +
            "/[-]" + Helper.FormatNumberWithSeparator(_assaultData.MaxUnits, 0, " ") +
            "[-][/b]";
        UpdateProgressState();
    }

    void UpdateProgressState()
    {
        // Below half a second left, the progress bar is hidden instead of showing a near-zero
        // countdown.
        if (_partyData.RemainingTime < 0.5)
        {
            ProgressVisible = false;
        }
        else
        {
            ProgressVisible = true;
        }
    }
    #endregion

    #region event handlers

    void RemoveMemberClickHandler()
    {
        // The creator is asked to confirm excluding this member; anyone else is asked to confirm
        // leaving. Yes runs CancelAssault in both cases, and No just goes back.
        if (_assaultData.UserCreator.Id == Core.Game.User.Id)
        {
            PanelManager.OpenAlertDialog(Language.Message.Attention,
                Language.Message.YouSureYouWantToExcludeThisJarlFromOnslaughtParticipantsList,
                CancelAssault, Language.Common.Yes,
                () => PanelManager.Back(), Language.Common.Noo);
        }
        else
        {
            PanelManager.OpenAlertDialog(Language.Message.Attention,
                Language.Message.YouSureYouWantToLeaveOnslaught, CancelAssault, Language.Common.Yes,
                () => PanelManager.Back(), Language.Common.Noo);
        }

    }

    void AssaultPartyUpdateHandler(AssaultPartyData partyData)
    {
        // Empty slots have no party to match, so updates are ignored.
        if (_partyData == null)
        {
            return;
        }

        // The update event carries any party's data; only the one with this row's Id is merged.
        if (partyData.Id != _partyData.Id)
        {
            return;
        }

        _partyData.Update(partyData);
        UpdateData();
    }

    void CancelAssault()
    {
        // Removes this party's user from the assault on the server, then closes the confirmation
        // dialog.
        Core.Server.Assault.RemoveMember(Core.Game.User.CurrentCityId, _assaultData.Id, _partyData.User.Id);
        PanelManager.Back();
    }

    #endregion
}
