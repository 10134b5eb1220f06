/*
 * Shows one alliance membership request or invitation as a list row, with the other player's
 * alliance crest, name, language, sender and date. The row's buttons send the result to the
 * server. Accept confirms the request, cancel declines it and raises RequestIsDeclined, the
 * incoming-cancel button opens a confirmation dialog, and the info button asks for the alliance's
 * details and opens EnemyAlliancePanel once they arrive. CreateControls fills every bindable
 * property from the request supplied to the constructor. Clean detaches the shared AllianceInfo
 * handler so a released row no longer opens panels.
 */
using System;
using Data;
using EZData;
using Braredex.Vikings.Server.API;
using UnityEngine;

public class AllianceRequestItemControl : AllianceItemWithCrest
{
    /// <summary>
    /// Set once by the constructor and never replaced. Every button action uses its Key, and
    /// CreateControls and InfoBtnClick read the requesting user's alliance and location from it.
    /// </summary>
    private readonly AllianceRequestData _requestData;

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

    /// <summary>
    /// Set in CreateControls to true only when the request's Type is MessageType.AllianceInvite.
    /// Any other type counts as not incoming.
    /// </summary>
    private readonly Property<bool> _privateIsIncomingProperty = new Property<bool>();

    /// <summary>
    /// Входящая
    /// </summary>
    public Property<bool> IsIncomingProperty
    {
        get { return _privateIsIncomingProperty; }
    }
    public bool IsIncoming
    {
        get
        {
            return IsIncomingProperty.GetValue();
        }
        set
        {
            IsIncomingProperty.SetValue(value);
        }
    }

    private readonly Property<string> _privateLanguageTextProperty = new Property<string>();
    public Property<string> LanguageTextProperty
    {
        get { return _privateLanguageTextProperty; }
    }
    public string LanguageText
    {
        get
        {
            return LanguageTextProperty.GetValue();
        }
        set
        {
            LanguageTextProperty.SetValue(value);
        }
    }

    private readonly Property<string> _privateDateTextProperty = new Property<string>();
    public Property<string> DateTextProperty
    {
        get { return _privateDateTextProperty; }
    }
    public string DateText
    {
        get
        {
            return DateTextProperty.GetValue();
        }
        set
        {
            DateTextProperty.SetValue(value);
        }
    }

    private readonly Property<string> _privateSenderTextProperty = new Property<string>();
    public Property<string> SenderTextProperty
    {
        get { return _privateSenderTextProperty; }
    }
    public string SenderText
    {
        get
        {
            return SenderTextProperty.GetValue();
        }
        set
        {
            SenderTextProperty.SetValue(value);
        }
    }

    private readonly Property<string> _privateCancelButtonTextProperty = new Property<string>();
    public Property<string> CancelButtonTextProperty
    {
        get { return _privateCancelButtonTextProperty; }
    }
    public string CancelButtonText
    {
        get
        {
            return CancelButtonTextProperty.GetValue();
        }
        set
        {
            CancelButtonTextProperty.SetValue(value);
        }
    }

    private readonly Property<string> _privateAcceptButtonTextProperty = new Property<string>();
    public Property<string> AcceptButtonTextProperty
    {
        get { return _privateAcceptButtonTextProperty; }
    }
    public string AcceptButtonText
    {
        get
        {
            return AcceptButtonTextProperty.GetValue();
        }
        set
        {
            AcceptButtonTextProperty.SetValue(value);
        }
    }

    
    private readonly Property<string> _privateCancelIncomingButtonTextProperty = new Property<string>();
    public Property<string> CancelIncomingButtonTextProperty
    {
        get { return _privateCancelIncomingButtonTextProperty; }
    }
    public string CancelIncomingButtonText
    {
        get
        {
            return CancelIncomingButtonTextProperty.GetValue();
        }
        set
        {
            CancelIncomingButtonTextProperty.SetValue(value);
        }
    }

    /// <summary>
    /// Turned on by PressStart and off by PressEnd, so it stays true only while the row is held
    /// down.
    /// </summary>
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


    /// <summary>
    /// True when the requesting user's location is in the same kingdom as the local player's
    /// current city. It is computed once in CreateControls and is not refreshed if either one
    /// moves.
    /// </summary>
    private readonly Property<bool> _privateRightKingdomProperty = new Property<bool>();
    public Property<bool> RightKingdomProperty
    {
        get { return _privateRightKingdomProperty; }
    }
    public bool RightKingdom
    {
        get
        {
            return RightKingdomProperty.GetValue();
        }
        set
        {
            RightKingdomProperty.SetValue(value);
        }
    }
    #endregion

    public AllianceRequestItemControl(AllianceRequestData request)
		: base("AlliancePanel/AllianceRequestItemControl")
	{
        _requestData = request;
    }

    /// <summary>
    /// Raised only by CancelBtnClick, after the decline call has been sent. It is invoked only when
    /// there is at least one subscriber.
    /// </summary>
    public event EmptyHandler RequestIsDeclined;

    #region Actions
    public void AcceptBtnClick()
    {
        // Sends the confirmation only. The row changes no state of its own and raises no event, so
        // any refresh must come from elsewhere.
        Core.Server.Alliance.ConfirmRequestToUser(_requestData.Key);
    }
    
    public void CancelBtnClick()
    {
        // The decline call, the sound and the event run in this order within one click.
        // Subscribers to RequestIsDeclined therefore run after the server call has been issued.
        Core.Server.Alliance.DeclineRequestToUser(_requestData.Key);
        SoundManager.Instance.PlaySoundByName("alliance_invitation_cancel");
        if(RequestIsDeclined != null) RequestIsDeclined();
    }

    /// <summary>
    /// Does not decline directly. It passes the request to AllianceCancelRequestByUserDialog under
    /// the keys "caption" and "request", and that dialog reads them under the same names.
    /// </summary>
    public void CancelIncomingButtonClick()
    {
        var data = new PanelData();
                    
        data.Set("caption", Language.Message.Attention);
        data.Set("request", _requestData);
        
        PanelManager.Instance.OpenPanel(typeof(AllianceCancelRequestByUserDialog), data);
    }

    public void InfoBtnClick()
    {
        // A requesting user with no alliance has no alliance id to query, so the click does
        // nothing.
        if (_requestData.User.Alliance == null) return;
        
        // Removing before adding keeps exactly one subscription, even after repeated clicks.
        // Without the removal, each click would add another handler and open the panel several
        // times.
        Core.Server.Alliance.AllianceInfo -= EnemyAllianceInfoHandler;
        Core.Server.Alliance.AllianceInfo += EnemyAllianceInfoHandler;

        // The answer comes back through the AllianceInfo event, not as a return value, and
        // EnemyAllianceInfoHandler handles it.
        Core.Game.AllianceManager.GetAllianceInfo(_requestData.User.Alliance.Id);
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


    
    /// <summary>
    /// The server-side id of this request, taken from the request data. AcceptBtnClick and
    /// CancelBtnClick send the same value.
    /// </summary>
    public int Key
    {
        get
        {
            return _requestData.Key;
        }
    }
    
    public override void Clean()
    {
        base.Clean();
        // Detaches the handler in case the row is released before an AllianceInfo reply has
        // arrived.
        Core.Server.Alliance.AllianceInfo -= EnemyAllianceInfoHandler;
        
    }
    
    protected override void CreateControls()
    {
        base.CreateControls();

        // When the user has no alliance, the method stops here. Name, the texts, the date, the
        // button captions and the crest all stay unset.
        if (_requestData.User.Alliance == null) return;

        //Левая сторона окна
        RightKingdom = _requestData.User.Location.KingdomId == Core.Game.User.CurrentCity.KingdomId;
        // Puts the alliance tag in square brackets before the name. For example, tag "ABC" and
        // name "Wolves" give "[ABC] Wolves".
        Name = "[" + _requestData.User.Alliance.Tag + "] " + _requestData.User.Alliance.Name;
        IsIncoming = _requestData.Type == MessageType.AllianceInvite;
        // The labels use NGUI color markup: each [rrggbb] tag starts a color and [-] ends it. This
        // gives a colored caption followed by a value in a different color.
        LanguageText = "[dca563]" + Language.Alliance_PlayerNotIn_Dialog.Tongue + "[-] [fff5bb]" + LanguageInitializer.getLanguageName(_requestData.User.Alliance.Language) + "[-]";
        SenderText = "[dca563]" + Language.Alliance_PlayerNotIn_Dialog.SentWho + "[-] [fff5bb]" + _requestData.User.Name + "[-]";
        var dateText = _requestData.Type == MessageType.AllianceInvite
            ? Language.ReportsMoreDetailed_Dialogs.Received
            : Language.Alliance_PlayerNotIn_Dialog.SentWhen;
        // The date is shown in local time as 24-hour hour:minute followed by day/month/year. The
        // date caption is the received text for invites and the sent-when text for everything
        // else.
        DateText = string.Format("[dca563]" + dateText + "[-] [ffcf0f]{0:HH}:{0:mm} {0:dd}/{0:MM}/{0:yyyy}[-]", _requestData.Date.ToLocalTime());

        //Правая сторона окна
        AcceptButtonText = Language.Common.AcceptInvitation;
        CancelButtonText = Language.Common.CancelInvitation;
        CancelIncomingButtonText = Language.Common.CancelRequest;
        
        // The crest comes from the requesting user's alliance Gerb. Because of the early return
        // above, it is only loaded when that alliance exists.
        InitCrest(_requestData.User.Alliance.Gerb);
    }

    #region Handlers

    private void EnemyAllianceInfoHandler(AllianceData alliance)
    {
        // Unsubscribes first, so the handler fires only for the first AllianceInfo reply after a
        // click. A later click has to subscribe again.
        Core.Server.Alliance.AllianceInfo -= EnemyAllianceInfoHandler;

        var data = new PanelData ();

        data.Set("allianceId", alliance.Id);
        data.Set("alliance", alliance);
        
        PanelManager.Instance.OpenPanel(typeof(EnemyAlliancePanel), data);
        SoundManager.Instance.PlaySoundByName("alliance");
    }

    #endregion
}
