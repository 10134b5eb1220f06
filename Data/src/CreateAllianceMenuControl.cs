/*
 * Form for creating an alliance from a name, tag, description, language and crest. CreateControls
 * sets defaults, schedules a random crest and subscribes to the server name and tag checks and to
 * AllianceManager.GerbSelected. CreateButtonClick runs local checks and then starts a server
 * chain: CheckName, then NameChecked calls CheckTag, then TagChecked calls CreateAlliance. The
 * crest is held as a string in _gerb, set either by RandomCrest or by a GerbSelected event, and
 * both paths go through GerbSelectedHandler to redraw it. Clean removes all three subscriptions
 * before the base cleanup.
 */
using System;
using EZData;

public class CreateAllianceMenuControl : AllianceItemWithCrest
{
    private readonly Property<string> _privateAllyNameProperty = new Property<string>();
    private readonly Property<string> _privateAllyTagProperty = new Property<string>();
    private readonly Property<string> _privateAllyDescProperty = new Property<string>();
    private readonly Property<string> _privateAllyLangProperty = new Property<string>();
    private readonly Property<string> _privateAllyCrestProperty = new Property<string>();
    private readonly Property<string> _privatePriceProperty = new Property<string>();
    private readonly Property<string> _privateCreateButtonTextProperty = new Property<string>();
    private readonly Property<string> _privateRandomCrestButtonTextProperty = new Property<string>();
    private readonly Property<string> _privateEditCrestButtonTextProperty = new Property<string>();
    private readonly Property<string> _privateRandomCrestDescProperty = new Property<string>();
    private readonly Property<string> _privateEditCrestDescProperty = new Property<string>();
    private readonly Property<string> _privateCrestCaptionProperty = new Property<string>();
    private readonly Property<string> _privateLanguageCaptionProperty = new Property<string>();
    private readonly Property<string> _privateAllyDescriptionCaptionProperty = new Property<string>();
    private readonly Property<string> _privateAllyNameCaptionProperty = new Property<string>();
    private readonly Property<string> _privateAllyTagCaptionProperty = new Property<string>();
    private readonly Property<string> _privateCaptionProperty = new Property<string>();
    public CreateAllianceMenuControl() : base("AlliancePanel/CreateAllianceTabControl")
    { }

    public Property<string> AllyNameProperty
    {
        get { return _privateAllyNameProperty; }
    }

    public string AllyName
    {
        get { return AllyNameProperty.GetValue(); }
        set { AllyNameProperty.SetValue(value); }
    }

    public Property<string> AllyTagProperty
    {
        get { return _privateAllyTagProperty; }
    }

    public string AllyTag
    {
        get { return AllyTagProperty.GetValue(); }
        set { AllyTagProperty.SetValue(value); }
    }

    public Property<string> AllyDescProperty
    {
        get { return _privateAllyDescProperty; }
    }

    public string AllyDesc
    {
        get { return AllyDescProperty.GetValue(); }
        set { AllyDescProperty.SetValue(value); }
    }

    public Property<string> AllyLangProperty
    {
        get { return _privateAllyLangProperty; }
    }

    public string AllyLang
    {
        get { return AllyLangProperty.GetValue(); }
        set { AllyLangProperty.SetValue(value); }
    }

    public Property<string> AllyCrestProperty
    {
        get { return _privateAllyCrestProperty; }
    }

    public string AllyCrest
    {
        get { return AllyCrestProperty.GetValue(); }
        set { AllyCrestProperty.SetValue(value); }
    }

    public Property<string> PriceProperty
    {
        get { return _privatePriceProperty; }
    }

    public string Price
    {
        get { return PriceProperty.GetValue(); }
        set { PriceProperty.SetValue(value); }
    }

    public Property<string> CreateButtonTextProperty
    {
        get { return _privateCreateButtonTextProperty; }
    }

    public string CreateButtonText
    {
        get { return CreateButtonTextProperty.GetValue(); }
        set { CreateButtonTextProperty.SetValue(value); }
    }

    public Property<string> RandomCrestButtonTextProperty
    {
        get { return _privateRandomCrestButtonTextProperty; }
    }

    public string RandomCrestButtonText
    {
        get { return RandomCrestButtonTextProperty.GetValue(); }
        set { RandomCrestButtonTextProperty.SetValue(value); }
    }

    public Property<string> EditCrestButtonTextProperty
    {
        get { return _privateEditCrestButtonTextProperty; }
    }

    public string EditCrestButtonText
    {
        get { return EditCrestButtonTextProperty.GetValue(); }
        set { EditCrestButtonTextProperty.SetValue(value); }
    }

    public Property<string> RandomCrestDescProperty
    {
        get { return _privateRandomCrestDescProperty; }
    }

    public string RandomCrestDesc
    {
        get { return RandomCrestDescProperty.GetValue(); }
        set { RandomCrestDescProperty.SetValue(value); }
    }

    public Property<string> EditCrestDescProperty
    {
        get { return _privateEditCrestDescProperty; }
    }

    public string EditCrestDesc
    {
        get { return EditCrestDescProperty.GetValue(); }
        set { EditCrestDescProperty.SetValue(value); }
    }

    public Property<string> CrestCaptionProperty
    {
        get { return _privateCrestCaptionProperty; }
    }

    public string CrestCaption
    {
        get { return CrestCaptionProperty.GetValue(); }
        set { CrestCaptionProperty.SetValue(value); }
    }

    public Property<string> LanguageCaptionProperty
    {
        get { return _privateLanguageCaptionProperty; }
    }

    public string LanguageCaption
    {
        get { return LanguageCaptionProperty.GetValue(); }
        set { LanguageCaptionProperty.SetValue(value); }
    }

    public Property<string> AllyDescriptionCaptionProperty
    {
        get { return _privateAllyDescriptionCaptionProperty; }
    }

    public string AllyDescriptionCaption
    {
        get { return AllyDescriptionCaptionProperty.GetValue(); }
        set { AllyDescriptionCaptionProperty.SetValue(value); }
    }

    public Property<string> AllyNameCaptionProperty
    {
        get { return _privateAllyNameCaptionProperty; }
    }

    public string AllyNameCaption
    {
        get { return AllyNameCaptionProperty.GetValue(); }
        set { AllyNameCaptionProperty.SetValue(value); }
    }

    public Property<string> AllyTagCaptionProperty
    {
        get { return _privateAllyTagCaptionProperty; }
    }

    public string AllyTagCaption
    {
        get { return AllyTagCaptionProperty.GetValue(); }
        set { AllyTagCaptionProperty.SetValue(value); }
    }

    public Property<string> CaptionProperty
    {
        get { return _privateCaptionProperty; }
    }

    public string Caption
    {
        get { return CaptionProperty.GetValue(); }
        set { CaptionProperty.SetValue(value); }
    }

    /// <summary>
    /// Language code sent to the server. AllyLang holds only its display name, so the two are
    /// always updated together.
    /// </summary>
    private string _allianceLanguage = string.Empty;
    /// <summary>
    /// Crest string in the form "icon;form;color;0". An empty string means no crest and blocks
    /// creation in CreateButtonClick.
    /// </summary>
    private string _gerb = string.Empty;
    
    public void RandomCrest()
    {
        _gerb = string.Empty;

        Random rnd = new Random();
        // Each pick falls in the range [0, Count) of its dictionary collection.
        int iconNum = rnd.Next(Core.Game.Dictionary.AllianceCrestsIcons.Count);
        int colorNum = rnd.Next(Core.Game.Dictionary.AllianceCrestsColors.Count);
        // Reads the color entry at colorNum + 1, while the crest string stores colorNum itself.
        // For example, colorNum 2 reads entry 3 and writes 2.
        var colorData = Core.Game.Dictionary.AllianceCrestsColors[colorNum + 1];
        // The form index is limited by the form count of the chosen color, so it must be picked
        // after the color.
        int formNum = rnd.Next(colorData.Forms.Count);
        // For example, iconNum 5, formNum 1 and colorNum 2 give "5;1;2;0".
        _gerb = iconNum + ";" + formNum + ";" + colorNum + ";0";
        SoundManager.Instance.PlaySoundByName("click_base");
        // Goes through the same handler as a GerbSelected event, so _gerb and the displayed crest
        // stay in step.
        GerbSelectedHandler(_gerb);
    }

    public void EditCrest()
    {
        // Passes the current crest and saveGerb = false to the editor. Here a crest is stored only
        // when GerbSelectedHandler receives one.
        PanelData data = new PanelData();
        data.Set("caption", Language.Alliance_PlayerIn_Dialog.ChangeEmblem);
        data.Set("gerb", _gerb);
        data.Set("saveGerb", false);
        SoundManager.Instance.PlaySoundByName("click_base");

        PanelManager.Instance.OpenPanel(typeof(AllianceCrestEditDialog), data);
    }

    public void SelectLanguage()
    {
        PanelData data = new PanelData();
        data.Set("caption", Language.Alliance_PlayerNotIn_Dialog.ChooseClanLanguage);
        data.Set("languageList", LanguageInitializer.knownLanguages);
        data.Set("currentLanguage", _allianceLanguage);
        // The language dialog gets this callback through PanelData under the key "action".
        // SelectLanguageAction then stores the code and its display name.
        Action<string> onSelected = SelectLanguageAction;
        data.Set("action", onSelected);
        SoundManager.Instance.PlaySoundByName("click_base");
        PanelManager.Instance.OpenPanel(typeof(AllianceLanguageSelectDialog), data);
    }

    public void CreateButtonClick()
    {
        // Checks money first, before any field. When money is short it opens the deposit dialog
        // and records CreateClan as the billing trigger.
        if (Core.Game.User.Money < Core.Game.Dictionary.Commons[Braredex.Vikings.Server.API.Dictionary.CommonConstants.AllianceCreatePrice].Value)
        {
            PanelManager.OpenNotEnoughtMoneyDialog();
            BillingStatistics.SetTriggerType(DepositTriggerType.CreateClan);
            return;
        }

        // Trimming makes a name of only spaces count as empty. For example, "  ab " becomes "ab",
        // length 2, which the range check below rejects.
        string name = AllyName.Trim();
        if (name.Length == 0)
        {
            PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.YouHaveToEnterFieldClanName, PanelManager.Back, Language.Common.Close);
            return;
        }

        // Accepts 3 to 20 characters after trimming. A 21-character name is rejected with the same
        // "at least 3 symbols" message as a short one.
        if (name.Length < 3 || name.Length > 20)
        {
            PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.YouHaveToEnterAtLeast3Symbols, PanelManager.Back, Language.Common.Close);
            return;
        }

        string tag = AllyTag.Trim();
        if (tag.Length == 0)
        {
            PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.FieldTagIsntFilled, PanelManager.Back, Language.Common.Close);
            return;
        }

        // The tag must be 3 to 5 characters after trimming.
        if (tag.Length < 3 || tag.Length > 5)
        {
            PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.YouHaveToEnterAtLeast3Symbols, PanelManager.Back, Language.Common.Close);
            return;
        }

        if (_gerb.Length == 0)
        {
            PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.YouHaveToCreateClanEmblem, PanelManager.Back, Language.Common.Close);
            return;
        }

        // Only the name is checked here. The tag check and the creation itself continue in
        // NameChecked and TagChecked.
        Core.Server.Alliance.CheckName(name);
    }

    public override void Clean()
    {
        Core.Game.AllianceManager.GerbSelected -= GerbSelectedHandler;
        Core.Server.Alliance.NameChecked -= NameChecked;
        Core.Server.Alliance.TagChecked -= TagChecked;
        base.Clean();
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        // The default display name is Russian, which matches the "ru" code set below.
        AllyLang = Language.Settings_Dialog.Russian;
        AllyName = string.Empty;
        AllyTag = string.Empty;
        AllyDesc = string.Empty;
        AllyCrest = string.Empty;

        _allianceLanguage = "ru";
        Caption = Language.Alliance_PlayerNotIn_Dialog.YouCanCreateYourOwnClan;
        AllyNameCaption = Language.Alliance_PlayerNotIn_Dialog.ClanNameMax20;
        AllyTagCaption = Language.Alliance_PlayerNotIn_Dialog.Tag3To5Symbols;
        AllyDescriptionCaption = Language.Alliance_PlayerNotIn_Dialog.ClanDescriptionMax50;
        LanguageCaption = Language.Alliance_PlayerNotIn_Dialog.ChooseClanLanguage;
        CrestCaption = Language.Alliance_PlayerNotIn_Dialog.CreatingClanEmblem;
        RandomCrestDesc = Language.Alliance_PlayerNotIn_Dialog.GeneratesRandomEmblem;
        EditCrestDesc = Language.Alliance_PlayerNotIn_Dialog.EditEmblem;
        RandomCrestButtonText = Language.Common.Random;
        EditCrestButtonText = Language.Common.Edit;
        CreateButtonText = Language.Common.CreateClan;
        // Shows the creation price from the same Commons constant that CreateButtonClick checks,
        // with "," as separator.
        Price = Helper.FormatNumberWithSeparator(Core.Game.Dictionary.Commons[Braredex.Vikings.Server.API.Dictionary.CommonConstants.AllianceCreatePrice].Value, 0, ",");
        // Schedules a random crest through Helper.Wait, so the form normally opens with a crest
        // and _gerb is not empty.
        Helper.Wait(1, RandomCrest);

        // Subscriptions come last, after the defaults are set.
        Core.Server.Alliance.NameChecked += NameChecked;
        Core.Server.Alliance.TagChecked += TagChecked;
        Core.Game.AllianceManager.GerbSelected += GerbSelectedHandler;
    }

    private void SelectLanguageAction(string language)
    {
        // The dialog passes a code. getLanguageName turns it into the text shown, and the code
        // itself is what goes to the server.
        AllyLang = LanguageInitializer.getLanguageName(language);
        _allianceLanguage = language;
    }

    private void GerbSelectedHandler(string gerb)
    {
        _gerb = gerb;
        InitCrest(_gerb);
    }

    /// <summary>
    /// On success the chain continues with the tag check. On failure the alert uses Warnings[33].
    /// </summary>
    private void NameChecked(bool result)
    {
        if (result)
            Core.Server.Alliance.CheckTag(AllyTag);
        else
            PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.Warnings[33], PanelManager.Back, Language.Common.Close);
    }

    private void TagChecked(bool result)
    {
        // Name and tag are trimmed again here, while the description is sent exactly as typed.
        if (result)
            Core.Server.Alliance.CreateAlliance(AllyName.Trim(), AllyTag.Trim(), _gerb, AllyDesc, _allianceLanguage);
        else
            PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.Warnings[33], PanelManager.Back, Language.Common.Close);
    }
}
