/*
 * Renders one action button in an alliance member's popup menu. Each button has a ButtonsIds value
 * and is tied to the member it acts on. CreateControls first decides whether the button is
 * enabled, then fills its icon and text for its id. While the button is disabled, press and click
 * handlers do nothing, and the button is drawn at half alpha. An enabled click runs one action:
 * opening a mail panel, a resource panel or the reinforcement march panel, or appending the
 * member's name to the chat input.
 */
using Data;
using Braredex.Vikings.Server.API;

public class AlliancePlayerMenuButton : DynamicControl
{
    /// <summary>
    /// Button kinds. The constructor casts an int to this enum, so callers pass the numeric value
    /// of one of these members.
    /// </summary>
    public enum ButtonsIds
    {
        CopyName,
        SendMessage,
        SendResources,
        SendReinforcement,
        SendGift
    }

    private readonly ButtonsIds _id;

    private readonly AllianceMemberData _allianceMemberData;

    /// <summary>
    /// Computed in UpdateIsEnable when the controls are created. It gates Click, PressStart and
    /// PressEnd.
    /// </summary>
    private bool _isEnabled;

    /// <summary>
    /// id is cast without a range check. A value outside the enum matches no case in Click or
    /// UpdateInfo.
    /// </summary>
    public AlliancePlayerMenuButton(int id, AllianceMemberData allianceMemberData)
        : base("AlliancePanel/AlliancePlayerMenuButton")
    {
        _id = (ButtonsIds)id;
        _allianceMemberData = allianceMemberData;
    }

    private readonly EZData.Property<bool> _privateClickEffectEnableProperty = new EZData.Property<bool>();
    public EZData.Property<bool> ClickEffectEnableProperty
    {
        get
        {
            return _privateClickEffectEnableProperty;
        }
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

    private readonly EZData.Property<UnityEngine.Texture2D> _privateIconProperty = new EZData.Property<UnityEngine.Texture2D>();
    public EZData.Property<UnityEngine.Texture2D> IconProperty
    {
        get
        {
            return _privateIconProperty;
        }
    }
    public UnityEngine.Texture2D Icon
    {
        get
        {
            return IconProperty.GetValue();
        }
        set
        {
            IconProperty.SetValue(value);
        }
    }

    private readonly EZData.Property<string> _privateTextProperty = new EZData.Property<string>();
    public EZData.Property<string> TextProperty
    {
        get
        {
            return _privateTextProperty;
        }
    }
    public string Text
    {
        get
        {
            return TextProperty.GetValue();
        }
        set
        {
            TextProperty.SetValue(value);
        }
    }

    public void Click()
    {
        if (!_isEnabled)
        {
            return;
        }
        switch (_id)
        {
            case ButtonsIds.SendMessage:
                SendMessage();
                break;
            // Reinforcement needs something to send. If the current city has neither troops nor
            // food-coin units, an alert is shown and no march panel opens.
            case ButtonsIds.SendReinforcement:
                bool hasTroop = DataHelper.HasUnits(MarchType.Troops, Core.Game.User.CurrentCityId);
                bool hasFood = DataHelper.HasUnits(MarchType.FoodCoin, Core.Game.User.CurrentCityId);
                if (!hasTroop && !hasFood)
                {
                    PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.NoAvailableForces, PanelManager.Back, Language.Common.Back);
                    return;
                }
                SendReinforcement();
                break;
            case ButtonsIds.SendResources:
                SendResources();
                break;
            case ButtonsIds.SendGift:
                SendGift();
                break;
            case ButtonsIds.CopyName:
                CopyName();
                break;
        }
    }

    public void PressStart()
    {
        if (!_isEnabled)
        {
            return;
        }
        ClickEffectEnable = true;
    }

    public void PressEnd()
    {
        if (!_isEnabled)
        {
            return;
        }
        ClickEffectEnable = false;
    }

    public override Point PreferableSize
    {
        get
        {
            return new Point(132, 204);
        }
    }

    /// <summary>
    /// Enabled state is decided first, then icon and label are filled for the id.
    /// </summary>
    protected override void CreateControls()
    {
        base.CreateControls();
        UpdateIsEnable();
        UpdateInfo();
    }

    /// <summary>
    /// Starts enabled. SendGift is then disabled unconditionally. SendResources is disabled when
    /// the player has no market building, or when CityView_v2 has no BuildingView for that market's
    /// key. So a market that exists in data but has no matching view still disables the button.
    /// </summary>
    private void UpdateIsEnable()
    {
        _isEnabled = true;
        if (_id == ButtonsIds.SendGift)
        {
            _isEnabled = false;
        }
        else if (_id == ButtonsIds.SendResources)
        {
            BuildingData marketBuilding = DataHelper.GetBuildingByType(DictionaryInfo.BuildingType.Market);

            if (marketBuilding == null)
            {
                _isEnabled = false;
            }
            else
            {
                BuildingView marketView = CityView_v2.Instance.GetBuildingViewByKey(marketBuilding.Key);
                if (marketView == null)
                {
                    _isEnabled = false;
                }
            }
        }

        // A disabled button is dimmed to alpha 0.5 but stays in the layout.
        if (!_isEnabled)
        {
            UIWidget.alpha = 0.5f;
        }
    }

    /// <summary>
    /// For each id, loads the icon texture from resources into IconProperty and sets the localized
    /// label.
    /// </summary>
    private void UpdateInfo()
    {
        switch (_id)
        {
            case ButtonsIds.SendMessage:
                SetImageFromResource(IconProperty, "AllianceButtons/pismo");
                Text = Language.Alliance_PlayerIn_PlayerMenu_Screen.SendMessage;
                break;
            case ButtonsIds.SendReinforcement:
                SetImageFromResource(IconProperty, "AllianceButtons/podkreplenie");
                Text = Language.Alliance_PlayerIn_PlayerMenu_Screen.SendReinforcements;
                break;
            case ButtonsIds.SendResources:
                SetImageFromResource(IconProperty, "AllianceButtons/pomosh");
                Text = Language.Alliance_PlayerIn_PlayerMenu_Screen.SendResources;
                break;
            case ButtonsIds.SendGift:
                SetImageFromResource(IconProperty, "AllianceButtons/bonus");
                Text = Language.Alliance_PlayerIn_PlayerMenu_Screen.SendPresent;
                break;
            case ButtonsIds.CopyName:
                SetImageFromResource(IconProperty, "AllianceButtons/kopirovat_imya");
                Text = Language.Chat_Dialog.CopyName;
                break;
        }
    }

    /// <summary>
    /// Passes the member's user to the mail panel under the key "leader", and plays the click sound
    /// before opening it.
    /// </summary>
    private void SendMessage()
    {
        var data = new PanelData();
        data.Set("leader", _allianceMemberData.User);
        SoundManager.Instance.PlaySoundByName("click_base");
        PanelManager.Instance.OpenPanel(typeof(EnemyAllianceLeaderWriteMailPanel), data);
    }

    /// <summary>
    /// Does nothing when the member has no location. The target is built from the member's location
    /// point. CanSendMarch is told whether the target is someone else's location, and the
    /// send-units panel opens with EnforcementTroops only if it allows a march.
    /// </summary>
    private void SendReinforcement()
    {
        if (_allianceMemberData.User.Location == null)
        {
            return;
        }
        var target = new WorldLocationData(_allianceMemberData.User.Location.Point,_allianceMemberData.User.Location, 0f);
        SoundManager.Instance.PlaySoundByName("click_base");
        if (!MarchManager.CanSendMarch(Core.Game.User.CurrentCityId, !target.IsMyLocation))
        {
            return;
        }
        PanelManager.ShowWorldSendUnitsPanel(target, MarchType.EnforcementTroops);
    }

    /// <summary>
    /// Like reinforcement, this needs the member's location and CanSendMarch, but it passes false
    /// and plays no sound. It then opens the resource panel with the member data and the CityId
    /// held in this control's Data.
    /// </summary>
    private void SendResources()
    {
        if (_allianceMemberData.User.Location == null)
        {
            return;
        }
        if (!MarchManager.CanSendMarch(Core.Game.User.CurrentCityId, false))
        {
            return;
        }
        PanelManager.OpenSendResourcePanel(_allianceMemberData, Data.CityId);
    }

    private void SendGift()
    {
        SoundManager.Instance.PlaySoundByName("click_base");
        Core.LogWarning("SendGift");
    }

    /// <summary>
    /// Reads the chat input control and the chat data from Data under the keys "ChatContoll" and
    /// "ChatData". If the input has no live instance, the menu only goes back. Otherwise it shows
    /// the keyboard when a UIInputEx child exists and appends the first and last name joined by a
    /// space: first name A and last name B add "A B".
    /// </summary>
    private void CopyName()
    {
        ChatInputFieldControl controls = Data.Get<ChatInputFieldControl>("ChatContoll");
        var user = Data.Get<ChatData>("ChatData");
        if (controls.Instance == null)
        {
            PanelManager.Back();
            return;
        }
        UIInputEx chatController = controls.Instance.gameObject.GetComponentInChildren<UIInputEx>();
        if (chatController != null)
        {
            chatController.ShowKeyboard();
        }
        controls.CurrentText += user.FirstName + " " + user.LastName;
        PanelManager.Back();
    }
}
