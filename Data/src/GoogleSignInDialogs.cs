/*
 * Builds the Google Play Games sign-in panel and its dialogs. GoogleSignInPanel checks
 * Social.localUser.authenticated once, at creation, and puts either the connected or the
 * disconnected content inside a flexible background. The connected content opens the achievements
 * list and can unlink. Its Disconnect signs out, calls Back and then OpenGoogleSignIn, so the
 * panel is rebuilt and picks its content again. The disconnected content tries to sign in and
 * rebuilds the panel the same way on success. GoogleSignInProblem is a separate 570-wide compact
 * dialog whose content links to a support page or closes.
 */
using UnityEngine;

internal class GoogleAccountConnectedContent : DynamicControl
{
    public GoogleAccountConnectedContent()
        : base("GooglePlayServices/GooglePlayServiceConnected")
    {
        _layoutType = LayoutType.Vertical;
    }

    private readonly EZData.Property<string> _privateConnectedTextProperty = new EZData.Property<string>();
    public EZData.Property<string> ConnectedTextProperty
    { get { return _privateConnectedTextProperty; } }
    public string ConnectedText
    {
        get { return ConnectedTextProperty.GetValue(); }
        set { ConnectedTextProperty.SetValue(value); }
    }

    private readonly EZData.Property<string> _privateGooggleInfoLabelProperty = new EZData.Property<string>();
    public EZData.Property<string> GooggleInfoLabelProperty
    { get { return _privateGooggleInfoLabelProperty; } }
    public string GoogleInfoLabel
    {
        get { return GooggleInfoLabelProperty.GetValue(); }
        set { GooggleInfoLabelProperty.SetValue(value); }
    }

    private readonly EZData.Property<string> _privateConnectBtnLabelProperty = new EZData.Property<string>();
    public EZData.Property<string> ConnectBtnLabelProperty
    { get { return _privateConnectBtnLabelProperty; } }
    public string ConnectBtnLabel
    {
        get { return ConnectBtnLabelProperty.GetValue(); }
        set { ConnectBtnLabelProperty.SetValue(value); }
    }

    private readonly EZData.Property<string> _privateDonateImproveButtonTextProperty = new EZData.Property<string>();
    public EZData.Property<string> DonateImproveButtonTextProperty
    { get { return _privateDonateImproveButtonTextProperty; } }
    public string DonateImproveButtonText
    {
        get { return DonateImproveButtonTextProperty.GetValue(); }
        set { DonateImproveButtonTextProperty.SetValue(value); }
    }

    public void ShowAchievements()
    {
        GoogleAchievementManager.ShowAchievementsPanel();
    }

    public void ConnectBtnClick()
    {
        // Choosing Unlink runs Disconnect. Choosing Close runs PanelManager.Back, which dismisses
        // the alert and keeps the connection.
        PanelManager.OpenAlertDialog(Language.Message.Attention, Language.GooglePlay_Dialog.IfYouDisconnectGPSYouNotBeAbleToShareYourAchievementsWithFriends, Disconnect, Language.Common.Unlink, PanelManager.Back, Language.Common.Close, true);
    }

    public void Disconnect()
    {
        GoogleAchievementManager.SignOut();
        // Back closes the current panel before OpenGoogleSignIn opens a new one, which then shows
        // the disconnected content.
        PanelManager.Back();
        PanelManager.OpenGoogleSignIn();
    }

    protected override void FrameUpdate()
    {
        base.FrameUpdate();

        // Checked on every frame. If the user stops being authenticated while this content is
        // shown, Disconnect runs and the panel is rebuilt as disconnected.
        if (!Social.localUser.authenticated)
        {
            Disconnect();
        }
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        ConnectedText = Language.GooglePlay_Dialog.ConnectionStatus;
        GoogleInfoLabel = Language.GooglePlay_Dialog.PlayerConnectToGP_Text;
        ConnectBtnLabel = Language.Common.Unlink;
        DonateImproveButtonText = Language.Common.Achievements;
    }
}

internal class GoogleAccountDisconnectedContent : DynamicControl
{
    public GoogleAccountDisconnectedContent()
        : base("GooglePlayServices/GooglePlayServiceDisconnected")
    {
        _layoutType = LayoutType.Vertical;
    }

    private readonly EZData.Property<string> _privateConnectedTextProperty = new EZData.Property<string>();
    public EZData.Property<string> ConnectedTextProperty
    { get { return _privateConnectedTextProperty; } }
    public string ConnectedText
    {
        get { return ConnectedTextProperty.GetValue(); }
        set { ConnectedTextProperty.SetValue(value); }
    }

    private readonly EZData.Property<string> _privateGooggleInfoLabelProperty = new EZData.Property<string>();
    public EZData.Property<string> GooggleInfoLabelProperty
    { get { return _privateGooggleInfoLabelProperty; } }
    public string GoogleInfoLabel
    {
        get { return GooggleInfoLabelProperty.GetValue(); }
        set { GooggleInfoLabelProperty.SetValue(value); }
    }

    private readonly EZData.Property<string> _privateConnectBtnLabelProperty = new EZData.Property<string>();
    public EZData.Property<string> ConnectBtnLabelProperty
    { get { return _privateConnectBtnLabelProperty; } }
    public string ConnectBtnLabel
    {
        get { return ConnectBtnLabelProperty.GetValue(); }
        set { ConnectBtnLabelProperty.SetValue(value); }
    }

    public void ConnectBtnClick()
    {
        // ConnectionResult receives the sign-in outcome.
        GoogleAchievementManager.TryToSignIn(ConnectionResult);
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        ConnectedText = Language.GooglePlay_Dialog.NoConnectionStatus;
        GoogleInfoLabel = Language.GooglePlay_Dialog.PlayerNoConnectedToGP_Text;
        ConnectBtnLabel = Language.GooglePlay_Dialog.ConnectBtn;
    }

    public void ConnectionResult(bool success)
    {
        // On failure nothing happens and the disconnected content stays, so the player can try
        // again.
        if (success)
        {
            PanelManager.Back();
            // Reopening makes GoogleSignInPanel check authentication again, so the connected
            // content is shown.
            PanelManager.OpenGoogleSignIn();
        }
    }
}

public class GoogleSignInPanel : CaptionPanel
{
    protected override void CreateControls()
    {
        base.CreateControls();

        Caption = Language.GooglePlay_Dialog.WinName;

        var empty = new DynamicControl("EmptyControlWithBackground");
        // Lets the background stretch in both directions to fill the caption panel.
        empty.IsFlexibleHeight = empty.IsFlexibleWidth = true;
        AddChild(empty);

        // Decided only when the panel is created. Later changes are handled by closing and
        // reopening the panel.
        if (Social.localUser.authenticated)
        {
            empty.AddChild(new GoogleAccountConnectedContent());
        }
        else
        {
            empty.AddChild(new GoogleAccountDisconnectedContent());
        }

        
    }
}

public class GoogleSignInProblem : CompactDialog
{
    public GoogleSignInProblem()
        : base("EmptyDialogWithShading")
    {
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        // The compact width matches the 570 passed to the caption.
        _compactSize.X = 570;
        AddCompactControl( AddChild(new DialogCaptionControl(Language.Message.ErrorConnection, null, 570)));
        var alertBackgroundControl = AddChild(new AlertBackgroundControl());
        
        AddCompactControl(alertBackgroundControl.AddChild(new GoogleSignInProblemContent()));
    }

    protected override void FrameUpdate()
    {
        base.FrameUpdate();

        // After the base frame handling, Update runs on every frame, as it does in
        // AchievementUnlockedButNotSigned.
        Update();
    }

    
}

public class GoogleSignInProblemContent : DynamicControl
{
    public GoogleSignInProblemContent()
        : base("GooglePlayServices/CantConnect")
    {
    }

    private readonly EZData.Property<string> _privateConnectedTextProperty = new EZData.Property<string>();
    public EZData.Property<string> ConnectedTextProperty
    { get { return _privateConnectedTextProperty; } }
    public string ConnectedText
    {
        get { return ConnectedTextProperty.GetValue(); }
        set { ConnectedTextProperty.SetValue(value); }
    }

    private readonly EZData.Property<string> _privateGooggleInfoLabelProperty = new EZData.Property<string>();
    public EZData.Property<string> GooggleInfoLabelProperty
    { get { return _privateGooggleInfoLabelProperty; } }
    public string GoogleInfoLabel
    {
        get { return GooggleInfoLabelProperty.GetValue(); }
        set { GooggleInfoLabelProperty.SetValue(value); }
    }

    private readonly EZData.Property<string> _privateConnectBtnLabelProperty = new EZData.Property<string>();
    public EZData.Property<string> ConnectBtnLabelProperty
    { get { return _privateConnectBtnLabelProperty; } }
    public string ConnectBtnLabel
    {
        get { return ConnectBtnLabelProperty.GetValue(); }
        set { ConnectBtnLabelProperty.SetValue(value); }
    }

    private readonly EZData.Property<string> _privateCloseButtonTextProperty = new EZData.Property<string>();
    public EZData.Property<string> CloseButtonTextProperty
    { get { return _privateCloseButtonTextProperty; } }
    public string CloseButtonText
    {
        get { return CloseButtonTextProperty.GetValue(); }
        set { CloseButtonTextProperty.SetValue(value); }
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        // ConnectedText is not set here and keeps its default.
        GoogleInfoLabel = Language.GooglePlay_Dialog.ErrorConnection_Text;
        ConnectBtnLabel = Language.Common.Support;
        CloseButtonText = Language.Common.Close;
    }

    public void ConnectBtnClick()
    {
        // Only the exact code "ru" opens the Russian support page. Any other language gets the
        // English one.
        if(LanguageInitializer.currentLang == "ru")
            Application.OpenURL(HelpBlock.QuestionUrlRu);
        else
            Application.OpenURL(HelpBlock.QuestionUrlEn);
    }

    public void CloseClick()
    {
        PanelManager.Back();
    }
}
