/// <summary>
/// Panel for one competition chosen by the "timerId" panel data, with an info tab and a
/// ratings-and-awards tab. The caption uses the current language, or "NO LOCALIZATION" if that
/// language is missing, and an unknown timer leaves the panel empty. The selected tab is restored
/// from "tabIndex" and written back on each change. Clean clears the user's opened competition and
/// rating.
/// </summary>
public class CompetitionInfoPanel : CaptionPanel
{
  private TabControl _tabs;

  public override void Clean()
  {
    base.Clean();

    Core.Game.User.CompetitionOpened = null;
    Core.Game.User.CompetitionRating = null;
  }

  protected override void CreateControls()
  {
    base.CreateControls();

    int timerId = Data.Get<int>("timerId");
    Core.Game.User.Competitions.TryGetValue(timerId, out var competitionData);
    if (competitionData == null)
    {
      return;
    }

    PanelCaption = competitionData.Caption.ContainsKey(LanguageInitializer.currentLang) ? competitionData.Caption[LanguageInitializer.currentLang] : "NO LOCALIZATION";
    DontCleanPanel = true;

    _tabs = AddChild(new TabControl()) as TabControl;
    _tabs.Changed += TabChangedHandler;

    var infoTab = new CompetitionInfoTab();
    _tabs.AddTab(infoTab, TabButtonIcons.StructureAlliances).Text = Language.DailyCompetitions_Dialog.Tab_Info;

    var ratingTab = new CompetitionRatingsAndAwardsTab();
    _tabs.AddTab(ratingTab, TabButtonIcons.StructureAlliances).Text = Language.DailyCompetitions_Dialog.Tab_Rating;

    int tabIndex = Data.Get<int>("tabIndex");
    _tabs.SetSelectedIndex(tabIndex, true);
  }

  private void TabChangedHandler()
  {
    Data.Set("tabIndex", _tabs.SelectedIndex);
  }
}
