/*
 * Builds the two bodies of the Facebook link panel. FBConnectedContent shows the linked account's
 * name and avatar and unlinks after a confirmation. FBNotConnectedContent shows the link reward,
 * places its button and starts a Facebook login. Login results arrive through FacebookManager's
 * FbLoggedIn and FbNotLoggedIn events, which the not-connected content subscribes to only for the
 * length of one attempt. After a successful login, or after unlinking when the login ids match,
 * the code calls PanelManager.Back and then opens FBConnectPanel again, so the panel is rebuilt
 * for the new state. Both classes read shared state from Core.Game.FacebookManager and
 * Core.Params.
 */
using System;
using UnityEngine;
using Braredex.Vikings.Server.API;
using Dictionary = Braredex.Vikings.Server.API.Dictionary;

public class FBConnectedContent : DynamicControl
{
    public FBConnectedContent()
        : base("FBConnect/FbConnected")
    {
        // Children of this control are stacked vertically.
        _layoutType = LayoutType.Vertical;
    }

    private readonly EZData.Property<Vector3> _privateConnectBtnPositionProperty = new EZData.Property<Vector3>();
    public EZData.Property<Vector3> ConnectBtnPositionProperty
    { get { return _privateConnectBtnPositionProperty; } }
    public Vector3 ConnectBtnPosition
    {
        get { return ConnectBtnPositionProperty.GetValue(); }
        set { ConnectBtnPositionProperty.SetValue(value); }
    }

    private readonly EZData.Property<string> _privateConnectBtnLabelProperty = new EZData.Property<string>();
    public EZData.Property<string> ConnectBtnLabelProperty
    { get { return _privateConnectBtnLabelProperty; } }
    public string ConnectBtnLabel
    {
        get { return ConnectBtnLabelProperty.GetValue(); }
        set { ConnectBtnLabelProperty.SetValue(value); }
    }

    private readonly EZData.Property<string> _privateConnectedTextProperty = new EZData.Property<string>();
    public EZData.Property<string> ConnectedTextProperty
    { get { return _privateConnectedTextProperty; } }
    public string ConnectedText
    {
        get { return ConnectedTextProperty.GetValue(); }
        set { ConnectedTextProperty.SetValue(value); }
    }

    private readonly EZData.Property<string> _privateFBInfoProperty = new EZData.Property<string>();
    public EZData.Property<string> FBInfoProperty
    { get { return _privateFBInfoProperty; } }
    public string FBInfo
    {
        get { return FBInfoProperty.GetValue(); }
        set { FBInfoProperty.SetValue(value); }
    }

    private readonly EZData.Property<string> _privateFBNameProperty = new EZData.Property<string>();
    public EZData.Property<string> FBNameProperty
    { get { return _privateFBNameProperty; } }
    public string FBName
    {
        get { return FBNameProperty.GetValue(); }
        set { FBNameProperty.SetValue(value); }
    }

    private readonly EZData.Property<Texture2D> _privateAvatarFbProperty = new EZData.Property<Texture2D>();
    public EZData.Property<Texture2D> AvatarFbProperty
    { get { return _privateAvatarFbProperty; } }
    public Texture2D AvatarFb
    {
        get { return AvatarFbProperty.GetValue(); }
        set { AvatarFbProperty.SetValue(value); }
    }

    public void ConnectBtnClick()
    {
        // The confirmation's Yes delegate does the unlinking. The No choice is PanelManager.Back,
        // which closes the alert and leaves the account linked.
        PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.IfYouDisconnectFBConnectOptionApplicationAccountRegisteredOnThisDeviceWillBeActivatedContinueDisablingOption, delegate
                                                              {
                                                                  // Read before Logout runs, so the restart decision
                                                                  // uses the value from before logging out.
                                                                  var needToRestart = Core.Params.IsSameLoginId;
                                                                  PanelManager.CloseAlerts();
                                                                  Core.Game.FacebookManager.Logout(false);
                                                                  // The panel is reopened only in this case. Otherwise
                                                                  // the alerts are closed and the current panel stays
                                                                  // as it is.
                                                                  if (needToRestart)
                                                                  {
                                                                      PanelManager.Back();
                                                                      PanelManager.Instance.OpenPanel(typeof(FBConnectPanel));
                                                                  }
                                                              }, Language.Common.Yes, PanelManager.Back, Language.Common.Noo, false);
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        ConnectBtnLabel = Language.Common.Unlink;
        ConnectedText = Language.FB_Connect_Dialog.ServiceLinked;
        FBInfo = Language.FB_Connect_Dialog.ActivatedFollowingFacebookAccount;

        // The name and avatar are filled only while the SDK reports a login. The three labels
        // above are set either way.
        if (FB.IsLoggedIn)
        {
            // Given the property itself rather than a texture, so the helper writes the avatar
            // straight into the binding.
            Helper.GetUserFBAvatar(Core.Game.FacebookManager.UserAvatarURL, AvatarFbProperty);
            FBName = Core.Game.FacebookManager.UserName;
        }
    }
}

public class FBNotConnectedContent : DynamicControl
{
    public FBNotConnectedContent()
        : base("FBConnect/FbNotConnected")
    {
        _layoutType = LayoutType.Vertical;
    }

    private readonly EZData.Property<Vector3> _privateConnectBtnPositionProperty = new EZData.Property<Vector3>();
    public EZData.Property<Vector3> ConnectBtnPositionProperty
    { get { return _privateConnectBtnPositionProperty; } }
    public Vector3 ConnectBtnPosition
    {
        get { return ConnectBtnPositionProperty.GetValue(); }
        set { ConnectBtnPositionProperty.SetValue(value); }
    }

    private readonly EZData.Property<string> _privateFacebookInfoLabelProperty = new EZData.Property<string>();
    public EZData.Property<string> FacebookInfoLabelProperty
    { get { return _privateFacebookInfoLabelProperty; } }
    public string FacebookInfoLabel
    {
        get { return FacebookInfoLabelProperty.GetValue(); }
        set { FacebookInfoLabelProperty.SetValue(value); }
    }

    private readonly EZData.Property<string> _privateFacebookInfoLabel1Property = new EZData.Property<string>();
    public EZData.Property<string> FacebookInfoLabel1Property
    { get { return _privateFacebookInfoLabel1Property; } }
    public string FacebookInfoLabel1
    {
        get { return FacebookInfoLabel1Property.GetValue(); }
        set { FacebookInfoLabel1Property.SetValue(value); }
    }

    private readonly EZData.Property<string> _privatePrizeProperty = new EZData.Property<string>();
    public EZData.Property<string> PrizeProperty
    { get { return _privatePrizeProperty; } }
    public string Prize
    {
        get { return PrizeProperty.GetValue(); }
        set { PrizeProperty.SetValue(value); }
    }

    private readonly EZData.Property<string> _privateConnectBtnLabelProperty = new EZData.Property<string>();
    public EZData.Property<string> ConnectBtnLabelProperty
    { get { return _privateConnectBtnLabelProperty; } }
    public string ConnectBtnLabel
    {
        get { return ConnectBtnLabelProperty.GetValue(); }
        set { ConnectBtnLabelProperty.SetValue(value); }
    }

    private readonly EZData.Property<string> _privateConnectedTextProperty = new EZData.Property<string>();
    public EZData.Property<string> ConnectedTextProperty
    { get { return _privateConnectedTextProperty; } }
    public string ConnectedText
    {
        get { return ConnectedTextProperty.GetValue(); }
        set { ConnectedTextProperty.SetValue(value); }
    }

    private readonly EZData.Property<bool> _privatefbNotConnectedProperty = new EZData.Property<bool>();
    public EZData.Property<bool> fbNotConnectedProperty
    { get { return _privatefbNotConnectedProperty; } }
    public bool fbNotConnected
    {
        get { return fbNotConnectedProperty.GetValue(); }
        set { fbNotConnectedProperty.SetValue(value); }
    }

    public void ConnectBtnClick()
    {
        // The waiting sign is shown here and hidden by whichever handler runs.
        Ngui.gui.Waiting.SignVisible = true;
        Core.Game.FacebookManager.Login();
        // Removing before adding keeps each handler subscribed once even after repeated clicks.
        // Removing a handler that is not subscribed does nothing for a C# event.
        Core.Game.FacebookManager.FbNotLoggedIn -= UnsuccessLoginHandler;
        Core.Game.FacebookManager.FbLoggedIn -= SuccessLoginHandler;
        Core.Game.FacebookManager.FbNotLoggedIn += UnsuccessLoginHandler;
        Core.Game.FacebookManager.FbLoggedIn += SuccessLoginHandler;
    }

    private void UnsuccessLoginHandler(FBResult result)
    {
        Ngui.gui.Waiting.SignVisible = false;

        // Acts only if the SDK still reports no login. If it does report a login, only the waiting
        // sign is hidden and both handlers stay subscribed.
        if (!FB.IsLoggedIn)
        {
            PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.FailedConnectionToFacebook, PanelManager.Back, Language.Common.Close);
            
            // The SDK error text is reported to Bugsnag, with "unknown error" used when that text
            // is null or empty.
            Bugsnag.Notify(new Exception(string.IsNullOrEmpty(result.Error)?"unknown error":result.Error));

            // Both handlers are removed so that events from a later login attempt do not reach
            // this control again.
            Core.Game.FacebookManager.FbLoggedIn -= SuccessLoginHandler;
            Core.Game.FacebookManager.FbNotLoggedIn -= UnsuccessLoginHandler;
        }
        
    }

    private void SuccessLoginHandler()
    {
        // Unsubscribing first means this attempt's handlers run at most once.
        Core.Game.FacebookManager.FbLoggedIn -= SuccessLoginHandler;
        Core.Game.FacebookManager.FbNotLoggedIn -= UnsuccessLoginHandler;

        Ngui.gui.Waiting.SignVisible = false;
        // Closes the current panel and opens FBConnectPanel again, so it is built anew after the
        // login.
        PanelManager.Back();
        PanelManager.Instance.OpenPanel(typeof(FBConnectPanel));
        
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        var position = ConnectBtnPosition;

        // The button starts at y = -558. If a FacebookUID is already stored, it moves up to -422;
        // otherwise it stays at -558 and fbNotConnected is set to true.
        position.y = -558;
        ConnectBtnPosition = position;

        // The reward text is "+" followed by the FacebookConnectReward common value, formatted
        // with digit separators by Helper.FormatNumberWithSeparator.
        Prize = "+" + Helper.FormatNumberWithSeparator(Core.Game.Dictionary.Commons[Dictionary.CommonConstants.FacebookConnectReward].Value);
        Core.Log("Core.Game.User.FbConnectUID = {0}", Core.Params.FacebookUID);
        // An empty or null FacebookUID counts as never linked.
        if (!string.IsNullOrEmpty(Core.Params.FacebookUID))
        {
            
            // The position is read again from the property, which now holds the -558 value written
            // above, before y is changed.
            position = ConnectBtnPosition;

            position.y = -422;
            ConnectBtnPosition = position;
        }
        else
        {
            fbNotConnected = true;
        }
        FacebookInfoLabel = Language.FB_Connect_Dialog.LinkYourGameProfileToFacebookConnectServiceAndYouWillBeAbleToControlItFromAnyDeviceWithoutLosingPreviouslyAchievedProgress;
        FacebookInfoLabel1 = Language.FB_Connect_Dialog.ForLinkingToFacebookConnectYouWillGetSpecialReward;
        ConnectBtnLabel = Language.Common.Link;
        ConnectedText = Language.FB_Connect_Dialog.NotLinked;

    }
}
