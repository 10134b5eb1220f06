/*
 * Offers a player who earned an achievement while not signed in to Google Play a chance to sign in
 * so the achievement can be saved. AchievementUnlockedButNotSigned reads "achievement" and "steps"
 * from its data once, at creation. It builds a 570-wide compact dialog from a caption and an alert
 * background, and nests an AchievementUnlockedContent that holds those two values. The content
 * fills its labels from Language in CreateControls. After a successful sign-in, its button
 * callback passes the stored achievement and steps to GoogleAchievementManager.SetAchivement and
 * steps back.
 */
using System;

internal class AchievementUnlockedContent : DynamicControl
{
    /// <summary>
    /// Set only in the constructor, so the values the dialog was opened with are the ones saved
    /// after sign-in.
    /// </summary>
    private readonly string _achievement;
    private readonly int _steps;

    public AchievementUnlockedContent(string achievement, int steps)
        : base("GooglePlayServices/AchievementUnlocked")
    {
        _achievement = achievement;
        _steps = steps;
    }

    private readonly EZData.Property<string> _privateGoogleTitleLabelProperty = new EZData.Property<string>();
    public EZData.Property<string> GoogleTitleLabelProperty
    {
        get { return _privateGoogleTitleLabelProperty; }
    }
    public string GoogleTitleLabel
    {
        get { return GoogleTitleLabelProperty.GetValue(); }
        set { GoogleTitleLabelProperty.SetValue(value); }
    }

    private readonly EZData.Property<string> _privateGoogleInfoLabelProperty = new EZData.Property<string>();
    public EZData.Property<string> GoogleInfoLabelProperty
    {
        get { return _privateGoogleInfoLabelProperty; }
    }
    public string GoogleInfoLabel
    {
        get { return GoogleInfoLabelProperty.GetValue(); }
        set { GoogleInfoLabelProperty.SetValue(value); }
    }

    private readonly EZData.Property<string> _privateConnectBtnLabelProperty = new EZData.Property<string>();
    public EZData.Property<string> ConnectBtnLabelProperty
    {
        get { return _privateConnectBtnLabelProperty; }
    }
    public string ConnectBtnLabel
    {
        get { return ConnectBtnLabelProperty.GetValue(); }
        set { ConnectBtnLabelProperty.SetValue(value); }
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        // The title is set only for a non-empty achievement name; otherwise it keeps its default.
        // The id from GetAchievementId indexes the localized name table, and that name fills the
        // PlayerGotAchievment format.
        if (!String.IsNullOrEmpty(_achievement))
            GoogleTitleLabel = string.Format(Language.GooglePlay_Dialog.PlayerGotAchievment, Language.GooglePlay_Dialog.Achievements_Name[GoogleAchievementManager.GetAchievementId(_achievement)]);
        GoogleInfoLabel = Language.GooglePlay_Dialog.ConnectToGP_Text;
        ConnectBtnLabel = Language.GooglePlay_Dialog.ConnectBtn;
    }

    public void ConnectBtnClick()
    {
        // The callback acts only on success. On failure nothing changes and the dialog stays open,
        // so the player can press the button again.
        GoogleAchievementManager.TryToSignIn( (success) =>
                                                  {
                                                      if (success)
                                                      {
                                                          Core.Log("SAVE ACHIEVEMENT TO GOOGLE AFTER CONNECT: " + _achievement + " steps: " + _steps);
                                                          GoogleAchievementManager.SetAchivement(_achievement, _steps, false);
                                                          PanelManager.Back();
                                                      }
                                                  }  );
    }
}

internal class AchievementUnlockedButNotSigned : CompactDialog
{
    public AchievementUnlockedButNotSigned()
        : base("EmptyDialogWithShading")
    {
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        // Set before any children are added, and equal to the 570 width passed to the caption
        // below.
        _compactSize.X = 570;

        var caption = AddChild(new DialogCaptionControl(Language.GooglePlay_Dialog.WinName, null, 570));
        AddCompactControl(caption);
        var alertBackgroundControl = AddChild(new AlertBackgroundControl());
        var achievement = _data.Get<string>("achievement");
        var steps = _data.Get<int>("steps");
        // The content is added under the alert background and also registered as a compact
        // control, as the caption is.
        AddCompactControl(alertBackgroundControl.AddChild(new AchievementUnlockedContent(achievement,steps)));
    }

    protected override void FrameUpdate()
    {
        base.FrameUpdate();

        // After the base frame handling, Update runs on every frame while the dialog is open.
        Update();
    }
}
