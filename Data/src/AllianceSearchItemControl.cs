/*
 * Shows one alliance search result: name, type, power, language and member count, with info,
 * send-request and join buttons. CreateControls fills the labels, and UpdateButtons works out
 * which buttons are enabled and visible from the alliance status, whether it is full, the player's
 * own alliance and kingdom, and _alreadySendRequest. Both request buttons make the same server
 * call and share the _sendRequestClicked guard. BlockSendRequest lets the owner change the sent
 * state later. The crest is loaded only by LoadGerb, separately from CreateControls.
 */
using Data;
using EZData;
using Braredex.Vikings.Server.API;
using UnityEngine;

public class AllianceSearchItemControl : AllianceItemWithCrest
{
    /// <summary>
    /// Set once by the constructor. It is the source of the id used for server calls and of every
    /// label.
    /// </summary>
    private readonly AllianceData _allianceData;
    /// <summary>
    /// Starts from the constructor argument and is later changed only by BlockSendRequest.
    /// UpdateButtons reads it to disable buttons and to move the info button.
    /// </summary>
    private bool _alreadySendRequest;
    
    public AllianceSearchItemControl(AllianceData allianceData, bool alreadySendRequest)
		: base("AlliancePanel/AllianceSearchItemControl")
	{
        _allianceData = allianceData;
        _alreadySendRequest = alreadySendRequest;
		
	}

    #region Properties
    private readonly Property<string> _privateNameProperty = new Property<string>();
    public Property<string> NameProperty
    {
        get { return _privateNameProperty; }
    }
    public string Name
    {
        get
        {
            return NameProperty.GetValue();
        }
        set
        {
            NameProperty.SetValue(value);
        }
    }

    private readonly Property<int> _privateAdditionalRegionProperty = new Property<int>();
    /// <summary>
    /// Дополнительная область отображения: 1 - открытый, 2 - закрытый, 3 - вступление невозможно
    /// </summary>
    public Property<int> AdditionalRegionProperty
    {
        get { return _privateAdditionalRegionProperty; }
    }
    public int AdditionalRegion
    {
        get
        {
            return AdditionalRegionProperty.GetValue();
        }
        set
        {
            AdditionalRegionProperty.SetValue(value);
        }
    }

    private readonly Property<string> _privateAllianceTypeProperty = new Property<string>();
    public Property<string> AllianceTypeProperty
    {
        get { return _privateAllianceTypeProperty; }
    }
    public string AllianceType
    {
        get
        {
            return AllianceTypeProperty.GetValue();
        }
        set
        {
            AllianceTypeProperty.SetValue(value);
        }
    }

    private readonly Property<string> _privateAlliancePowerProperty = new Property<string>();
    public Property<string> AlliancePowerProperty
    {
        get { return _privateAlliancePowerProperty; }
    }
    public string AlliancePower
    {
        get
        {
            return AlliancePowerProperty.GetValue();
        }
        set
        {
            AlliancePowerProperty.SetValue(value);
        }
    }

    private readonly Property<string> _privateAllianceLanguageProperty = new Property<string>();
    public Property<string> AllianceLanguageProperty
    {
        get { return _privateAllianceLanguageProperty; }
    }
    public string AllianceLanguage
    {
        get
        {
            return AllianceLanguageProperty.GetValue();
        }
        set
        {
            AllianceLanguageProperty.SetValue(value);
        }
    }

    private readonly Property<string> _privateMembersTitleProperty = new Property<string>();
    public Property<string> MembersTitleProperty
    {
        get { return _privateMembersTitleProperty; }
    }
    public string MembersTitle
    {
        get
        {
            return MembersTitleProperty.GetValue();
        }
        set
        {
            MembersTitleProperty.SetValue(value);
        }
    }

    private readonly Property<string> _privateMembersCountProperty = new Property<string>();
    public Property<string> MembersCountProperty
    {
        get { return _privateMembersCountProperty; }
    }
    public string MembersCount
    {
        get
        {
            return MembersCountProperty.GetValue();
        }
        set
        {
            MembersCountProperty.SetValue(value);
        }
    }

    private readonly Property<string> _privateAllianceIsFullProperty = new Property<string>();
    public Property<string> AllianceIsFullProperty
    {
        get { return _privateAllianceIsFullProperty; }
    }
    public string AllianceIsFull
    {
        get
        {
            return AllianceIsFullProperty.GetValue();
        }
        set
        {
            AllianceIsFullProperty.SetValue(value);
        }
    }

    private readonly Property<string> _privateInfoButtonTextProperty = new Property<string>();
    public Property<string> InfoButtonTextProperty
    {
        get { return _privateInfoButtonTextProperty; }
    }
    public string InfoButtonText
    {
        get
        {
            return InfoButtonTextProperty.GetValue();
        }
        set
        {
            InfoButtonTextProperty.SetValue(value);
        }
    }

    private readonly Property<string> _privateSendMemberRequestTextProperty = new Property<string>();
    public Property<string> SendMemberRequestTextProperty
    {
        get { return _privateSendMemberRequestTextProperty; }
    }
    public string SendMemberRequestText
    {
        get
        {
            return SendMemberRequestTextProperty.GetValue();
        }
        set
        {
            SendMemberRequestTextProperty.SetValue(value);
        }
    }

    private readonly Property<string> _privateEnterAllianceTextProperty = new Property<string>();
    public Property<string> EnterAllianceTextProperty
    {
        get { return _privateEnterAllianceTextProperty; }
    }
    public string EnterAllianceText
    {
        get
        {
            return EnterAllianceTextProperty.GetValue();
        }
        set
        {
            EnterAllianceTextProperty.SetValue(value);
        }
    }

    private readonly Property<bool> _privateSendRequestIsEnabledProperty = new Property<bool>();
    public Property<bool> SendRequestIsEnabledProperty
    {
        get { return _privateSendRequestIsEnabledProperty; }
    }
    public bool SendRequestIsEnabled
    {
        get
        {
            return SendRequestIsEnabledProperty.GetValue();
        }
        set
        {
            SendRequestIsEnabledProperty.SetValue(value);
        }
    }

    private readonly Property<bool> _privateSimpleInfoButtonIsVisibleProperty = new Property<bool>();
    public Property<bool> SimpleInfoButtonIsVisibleProperty
    {
        get { return _privateSimpleInfoButtonIsVisibleProperty; }
    }
    public bool SimpleInfoButtonIsVisible
    {
        get
        {
            return SimpleInfoButtonIsVisibleProperty.GetValue();
        }
        set
        {
            SimpleInfoButtonIsVisibleProperty.SetValue(value);
        }
    }

    private readonly Property<bool> _privateEnterAllianceEnableProperty = new Property<bool>();
    public Property<bool> EnterAllianceEnableProperty
    {
        get { return _privateEnterAllianceEnableProperty; }
    }
    public bool EnterAllianceEnable
    {
        get
        {
            return EnterAllianceEnableProperty.GetValue();
        }
        set
        {
            EnterAllianceEnableProperty.SetValue(value);
        }
    }

    private readonly Property<Vector3> _privateInfoBtnPositionProperty = new Property<Vector3>();
    public Property<Vector3> InfoBtnPositionProperty
    {
        get { return _privateInfoBtnPositionProperty; }
    }
    public Vector3 InfoBtnPosition
    {
        get
        {
            return InfoBtnPositionProperty.GetValue();
        }
        set
        {
            InfoBtnPositionProperty.SetValue(value);
        }
    }

    private readonly Property<bool> _privateClickEffectEnableProperty =  new Property<bool>();
    public Property<bool> ClickEffectEnableProperty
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
    #endregion
    

    #region Actions

    /// <summary>
    /// Removing then adding keeps a single subscription. The reply arrives through AllianceInfo and
    /// opens EnemyAlliancePanel in EnemyAllianceInfoHandler.
    /// </summary>
    public void InfoBtnClick()
    {
        Core.Server.Alliance.AllianceInfo -= EnemyAllianceInfoHandler;
        Core.Server.Alliance.AllianceInfo += EnemyAllianceInfoHandler;

        Core.Game.AllianceManager.GetAllianceInfo(_allianceData.Id);
    }

    /// <summary>
    /// Shared by SendMemberRequestClick and EnterAllianceClick, so only one request is sent,
    /// whichever button is used. It is cleared by CreateControls and by BlockSendRequest(false).
    /// </summary>
    bool _sendRequestClicked = false;
    
    public void SendMemberRequestClick()
    {
        if (_sendRequestClicked) return;
        _sendRequestClicked = true;

        // Sends the alliance id with a localized system message taken by index from the
        // Types_Of_System_Messages list.
        Core.Server.Alliance.SendRequestToAlliance(_allianceData.Id, (string)Language.Types_Of_System_Messages.Message[13]);
        SoundManager.Instance.PlaySoundByName("send_app_alliance");
    }
    
    /// <summary>
    /// Makes the same server call as SendMemberRequestClick, without the sound. Joining an open
    /// alliance and requesting to join a closed one reach the server the same way.
    /// </summary>
    public void EnterAllianceClick()
    {
        if (_sendRequestClicked) return;
        _sendRequestClicked = true;
        
        Core.Server.Alliance.SendRequestToAlliance(_allianceData.Id, (string)Language.Types_Of_System_Messages.Message[13]);
    }

    

    public void PressStart()
    {
        ClickEffectEnable = true;
    }

    public void PressEnd()
    {
        ClickEffectEnable = false;
    }
    #endregion

    public override Point PreferableSize
    {
        get
        {
            const int width = 768;
            const int height = 239;

            return new Point(width, height);
        }
    }

    /// <summary>
    /// Reports the stored sent state, as last set by the constructor or by BlockSendRequest.
    /// </summary>
    public bool SendRequestIsBlocked
    {
        get { return _alreadySendRequest; }
    }
    
    GameObject _innerContent;
    public GameObject InnerContent
    {
        get
        {
            // The "content" child is looked up lazily and cached. While there is no instance, the
            // getter returns null and tries again on the next call.
            if (_innerContent == null && Instance != null)
            {
                _innerContent = Instance.transform.Find("content").gameObject;
            }

            return _innerContent; 
        } 
        
    }
    
    /// <summary>
    /// Stores the new sent state and sets SendRequestIsEnabled directly, then calls UpdateButtons
    /// so that the info button position and the join state follow it as well.
    /// </summary>
    public void BlockSendRequest(bool block)
    {
        _alreadySendRequest = block;
        SendRequestIsEnabled = !_alreadySendRequest;
        // Only unblocking clears the click guard, so a blocked row cannot send again through
        // either button.
        if (!block) _sendRequestClicked = false;
        UpdateButtons();
    }
    
	public override void Clean()
    {
        base.Clean();
        Core.Server.Alliance.AllianceInfo -= EnemyAllianceInfoHandler;
    }

    /// <summary>
    /// CreateControls does not load the crest, so the owner has to call this for the crest to
    /// appear.
    /// </summary>
    public void LoadGerb()
    {
        InitCrest(_allianceData.Gerb);
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        
        // Re-arms the request buttons each time the controls are built.
        _sendRequestClicked = false;

        // The brackets are added only when the tag is not empty. For example, tag "ABC" gives
        // "[ABC] Wolves", and an empty tag gives just "Wolves".
        Name = _allianceData.Tag.Length > 0 ? "[" + _allianceData.Tag + "] " + _allianceData.Name : _allianceData.Name;

        //Кнопки
        InfoButtonText = Language.Common.Information;
        SendMemberRequestText = Language.Common.SendRequest;
        EnterAllianceText = Language.Common.JoinClan;
        UpdateButtons();

        //Правая сторона окна
        var allianceType = _allianceData.AllianceStatus == AllianceStatusType.Open
            ? Language.Alliance_PlayerNotIn_Dialog.Opened
            : Language.Alliance_PlayerNotIn_Dialog.Closed;
        AllianceType = "[dca563]" + Language.Alliance_PlayerNotIn_Dialog.Type + "[-] [ffe49c]" + allianceType + "[-]";
        AlliancePower = "[dca563]" + Language.Alliance_PlayerNotIn_Dialog.Power + "[-] [ffe49c]" + Helper.FormatNumberWithSeparator(_allianceData.Power) + "[-]";
        AllianceLanguage = "[dca563]" + Language.Alliance_PlayerNotIn_Dialog.Tongue + "[-] [ffe49c]" + LanguageInitializer.getLanguageName(_allianceData.Language) + "[-]";
        MembersTitle = Language.Alliance_PlayerNotIn_Dialog.Participants;
        // The opening color tag depends on whether the member count equals the maximum, so a full
        // alliance's count is drawn in a different color. The next line appends, for example,
        // "30/50" and closes the tag.
        MembersCount = _allianceData.MembersCount == _allianceData.MaxMembers ? "[ff0000]" : "[fff5bb]";
        MembersCount += _allianceData.MembersCount + "/" + _allianceData.MaxMembers + "[-]";

        Update();
    }
    
    /// <summary>
    /// Derives button states in a fixed order. For example, an alliance with 50/50 members goes to
    /// region 3 and only sets the full text. A closed alliance with 30/50 members, when the player
    /// already has an alliance, gets region 2, the send button disabled, and the info button
    /// lowered because joining is not allowed.
    /// </summary>
    private void UpdateButtons()
    {
        // Joining is allowed only when the player has no alliance and the alliance leader is in
        // the same kingdom as the player's current city.
        EnterAllianceEnable = Core.Game.User.Alliance == null
            && _allianceData.Leader.Location.KingdomId == Core.Game.User.CurrentCity.KingdomId;
        
        // A full alliance skips every branch below. SendRequestIsEnabled and InfoBtnPosition keep
        // whatever values they had before.
        if (_allianceData.MembersCount == _allianceData.MaxMembers)
        {
            AdditionalRegion = 3;
            AllianceIsFull = Language.Alliance_PlayerNotIn_Dialog.ClanIsFull;
        }
        else
        {
            // Any status other than Open counts as closed and gives region 2.
            AdditionalRegion = _allianceData.AllianceStatus == AllianceStatusType.Open
                ? 1 : 2;
            
            if (AdditionalRegion == 2)
            {
                // For a closed alliance, sending is enabled only if no request has been sent yet
                // and the player has no alliance.
                SendRequestIsEnabled = !_alreadySendRequest;

                if (!_alreadySendRequest && Core.Game.User.Alliance != null)
                {
                    SendRequestIsEnabled = false;
                }
            }
            
            //Перемещение кнопки
            InfoBtnPosition = _alreadySendRequest || !EnterAllianceEnable
                ? new Vector3(7, -35, 0)
                : new Vector3(7, 5, 0);

            //Есть кнопка отправить запрос, значит нельзя входить
            if (AdditionalRegion == 1 && _alreadySendRequest)
            {
                // Runs after InfoBtnPosition has been chosen, but that choice already used
                // _alreadySendRequest. Turning off joining here therefore leaves the button
                // position unchanged.
                EnterAllianceEnable = false;
            }
        }

        // The simple info button is hidden only for a full alliance.
        SimpleInfoButtonIsVisible = AdditionalRegion != 3;
    }

    #region Handlers

    private void EnemyAllianceInfoHandler(AllianceData alliance)
    {
        // Unsubscribing first makes this a one-shot handler, so only the first AllianceInfo reply
        // after a click opens the panel.
        Core.Server.Alliance.AllianceInfo -= EnemyAllianceInfoHandler;

        var data = new PanelData ();

        data.Set("allianceId", alliance.Id);
        data.Set("alliance", alliance);
        
        PanelManager.Instance.OpenPanel(typeof(EnemyAlliancePanel), data);
        SoundManager.Instance.PlaySoundByName("alliance");
    }

    #endregion
}
