/*
 * Builds the help screens. HelpPanel shows a captioned panel: a flexible background holds a
 * Scroll, and the Scroll holds a HelpBlock. HelpBlock's three buttons open pages in the system
 * browser through Application.OpenURL. Two of them pick a Russian or English page from
 * LanguageInitializer.currentLang. HelpBrowserPanel only adds a NativeBrowerControl under its
 * caption. GoogleSignInProblemContent also reads the static question addresses.
 */
using UnityEngine;

public class HelpBlock : DynamicControl
{
    public HelpBlock()
        : base("AboutGame/HelpContent")
    {
    }

    /// <summary>
    /// These are public static and not readonly, so other code can read them, as
    /// GoogleSignInProblemContent does, and can also replace them.
    /// </summary>
    public static string HelpUrlRu = "http://help.example/a/vikings-war-of-clans/?l=ru";
    public static string HelpUrlEn = "http://help.example/a/vikings-war-of-clans/?l=en";
    public static string QuestionUrlEn = "http://help.example/a/vikings-war-of-clans/?l=en&contact=1";
    public static string QuestionUrlRu = "http://help.example/a/vikings-war-of-clans/?l=ru&contact=1";
    public static string FBGroupnUrl = "https://community.example/vikings-war-of-clans";

    private readonly EZData.Property<string> _privateHelpBtnLabelProperty = new EZData.Property<string>();
    public EZData.Property<string> HelpBtnLabelProperty
    { get { return _privateHelpBtnLabelProperty; } }
    public string HelpBtnLabel
    {
        get { return HelpBtnLabelProperty.GetValue(); }
        set { HelpBtnLabelProperty.SetValue(value); }
    }

    private readonly EZData.Property<string> _privateQuestionBtnLabelProperty = new EZData.Property<string>();
    public EZData.Property<string> QuestionBtnLabelProperty
    { get { return _privateQuestionBtnLabelProperty; } }
    public string QuestionBtnLabel
    {
        get { return QuestionBtnLabelProperty.GetValue(); }
        set { QuestionBtnLabelProperty.SetValue(value); }
    }

    private readonly EZData.Property<string> _privateFBGroupBtnLabelProperty = new EZData.Property<string>();
    public EZData.Property<string> FBGroupBtnLabelProperty
    { get { return _privateFBGroupBtnLabelProperty; } }
    public string FBGroupBtnLabel
    {
        get { return FBGroupBtnLabelProperty.GetValue(); }
        set { FBGroupBtnLabelProperty.SetValue(value); }
    }

    protected override void CreateControls()
    {
        // Only the button texts are set here, from Language.Common.
        HelpBtnLabel = Language.Common.Help;
        QuestionBtnLabel = Language.Common.AskQuestion;
        FBGroupBtnLabel = Language.Common.GroupOnFacebook;
    }

    public void HelpClick()
    {
        // Only the exact code "ru" selects the Russian page. Every other language, including any
        // unset value, gets the English one.
        if (LanguageInitializer.currentLang == "ru")
            Application.OpenURL(HelpUrlRu);
        else
            Application.OpenURL(HelpUrlEn);
    }

    public void QuestionClick()
    {
        // Uses the same language test as HelpClick, applied to the question addresses.
        if (LanguageInitializer.currentLang == "ru")
            Application.OpenURL(QuestionUrlRu);
        else
            Application.OpenURL(QuestionUrlEn);
    }

    public void FBGroupClick()
    {
        // The group page has one address for all languages.
        Application.OpenURL(FBGroupnUrl);
    }
}

public class HelpBrowserPanel : CaptionPanel
{
    protected override void CreateControls()
    {
        base.CreateControls();

        Caption = Language.Menu_Dialog.HowToPlay;
        this.AddChild<NativeBrowerControl>();
    }
}

public class HelpPanel : CaptionPanel
{
    protected override void CreateControls()
    {
        base.CreateControls();

        Caption = Language.Menu_Dialog.Help;

        // The background stretches in both directions so the Scroll inside it fills the panel.
        var back = AddChild(new DynamicControl("AboutGame/BackHelp"));
        back.IsFlexibleWidth = true;
        back.IsFlexibleHeight = true;

        var scroll = back.AddChild(new Scroll());
        // HelpBlock is placed inside the Scroll, so content taller than the panel can be scrolled.
        scroll.AddChild(new HelpBlock());
    }
}
