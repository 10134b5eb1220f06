/// <summary>
/// Builds the dialog body for one building. When the panel data holds "isBuilding", CreateControls
/// shows a single CommonBuildingContent. Otherwise FillContent picks tabs by building type: an info
/// tab first, then the type-specific tabs, or one CommonBuildingContent for unlisted types. The
/// panel data key "tabIndex" is the shared state. Reset restores the selection from it, or uses
/// index 3 when "unitsTrainingSuccess" is present and then removes that flag; it writes the real
/// index back and hooks TabChanged. TabChanged and SetTab keep "tabIndex" current, and TabChanged
/// also resets the caption, letting a selected ResearchContent set its own. Back forwards to the
/// selected tab when it is a BuildingContentControl.
/// </summary>
public class BuildingContent : DynamicControl
{
    #region CONSTANTS, FIELDS

    private readonly DictionaryInfo.Building _building;

    private TabControl _tab;

    #endregion


    #region INIT METHODS

    public BuildingContent(DictionaryInfo.Building building) : base("EmptyControl")
    {
        this._layoutType = LayoutType.Vertical;
        this._building = building;
    }


    #endregion

    #region PROPERTIES

    public override Point PreferableSize
    {
        get { return new Point(768); }
    }


    private CaptionPanel CaptionPanel
    {
        get { return this.ParentPanel as CaptionPanel; }
    }

    #endregion

    #region METHODS

    public DictionaryInfo.BuildingType GetBuildingType()
    {
        if (this._building == null)
        {
            return DictionaryInfo.BuildingType.Undefined;
        }
        return this._building.Type;
    }

    #endregion

    #region PROTECTED METHODS

    protected override void CreateControls()
    {
        base.CreateControls();
        if (this.Data.Contain("isBuilding"))
        {
            this.AddChild(new CommonBuildingContent());
        }
        else
        {
            this.FillContent();
        }
    }

    /// <summary>
    /// Создает вкладку с тем или иным контентом, зависит от типа построенного здания
    /// </summary>
    private void FillContent()
    {
        switch (this._building.Type)
        {
            case DictionaryInfo.BuildingType.MilitaryBlock:
                this._tab = new TabControl("TabButton", "TabControl", null);
                this.AddChild(this._tab);
                this.CreateTab(new CommonBuildingContent(), Language.Barracks_Dialog.Tab_Info, TabButtonIcons.Info);
                this.CreateTab(new MilitaryBlockAssaultListContent(), Language.WarBloc_Dialog.Tab_Onslaughts,
                               TabButtonIcons.Assault);
                break;
            case DictionaryInfo.BuildingType.Barracks:
                this._tab = new TabControl("TabButton", "TabControl", null);
                this.AddChild(this._tab);
                this.CreateTab(new CommonBuildingContent(), Language.Barracks_Dialog.Tab_Info, TabButtonIcons.Info);
                this.CreateTab(new BarrackUnitListContent(), Language.Barracks_Dialog.Tab_Forces, TabButtonIcons.Army);
                this.CreateTab(new BarrackTrainContent(), Language.Barracks_Dialog.Tab_Training,
                               TabButtonIcons.Training);
                break;
            case DictionaryInfo.BuildingType.Watchtower:
                this._tab = new TabControl("TabButton", "TabControl", null);
                this.AddChild(this._tab);
                this.CreateTab(new CommonBuildingContent(), Language.WatchTower_Dialog.Tab_Info, TabButtonIcons.Info);
                this.CreateTab(new SentinelContent(), Language.WatchTower_Dialog.Tab_Navigator,
                               TabButtonIcons.Sentinel);
                this.ParentPanel.DontCleanPanel = true;
                break;
            case DictionaryInfo.BuildingType.Academy:
                this._tab = new TabControl("TabButton", "TabControl", null);
                this.AddChild(this._tab);
                this.CreateTab(new CommonBuildingContent(), Language.Researches_Dialog.Tab_Info, TabButtonIcons.Info);
                this.CreateTab(new ResearchContent(this._tab), Language.Researches_Dialog.Tab_Research,
                               TabButtonIcons.Research);
                break;
            case DictionaryInfo.BuildingType.Forge:
                this._tab = new TabControl("TabButton", "TabControl", null);
                this.AddChild(this._tab);
                this.CaptionPanel.DontCleanPanel = true;
                this.CreateTab(new CommonBuildingContent(), Language.Forge_Dialog.Tab_Info, TabButtonIcons.Info);
                this.CreateTab(new CombinationContent(), Language.Forge_Dialog.Tab_Materials, TabButtonIcons.Combine);
                this.CreateTab(new CraftContent(this.CaptionPanel, this._tab), Language.Forge_Dialog.Tab_Items,
                               TabButtonIcons.Craft);
                this.CreateTab(new StorehouseContent(), Language.Forge_Dialog.Tab_Storage, TabButtonIcons.Storage);
                break;
            case DictionaryInfo.BuildingType.Hospital:
                this._tab = new TabControl("TabButton", "TabControl", null);
                this.AddChild(this._tab);
                this.CreateTab(new CommonBuildingContent(), Language.Lazaret_Dialog.Tab_Info, TabButtonIcons.Info);
                this.CreateTab(new HospitalContent(), Language.Lazaret_Dialog.Tab_Recovery,
                               TabButtonIcons.Infirmary);
                break;
            case DictionaryInfo.BuildingType.Market:
                this._tab = new TabControl("TabButton", "TabControl", null);
                this.AddChild(this._tab);
                this.CreateTab(new CommonBuildingContent(), Language.Market_Dialog.Tab_Info, TabButtonIcons.Info);
                this.CreateTab(new MarketContent(), Language.Market_Dialog.Tab_ResoursesHelp,
                               TabButtonIcons.HelpResources);
                break;
            case DictionaryInfo.BuildingType.CommandCenter:
                this._tab = new TabControl("TabButton", "TabControl", null);
                this.AddChild(this._tab);
                this.CreateTab(new CommonBuildingContent(), Language.CommandCenter_Dialog.Tab_Info,
                               TabButtonIcons.Info);
                this.CreateTab(new CommandCenterUnitsContent(), Language.CommandCenter_Dialog.Tab_ForcesInCity,
                               TabButtonIcons.ArmyInTown);
                var marchesTab = new CommandCenterMarchesContent();
                marchesTab.TabButton = this.CreateTab(marchesTab, Language.CommandCenter_Dialog.Tab_Marches,
                                                      TabButtonIcons.Marches);
                marchesTab.UpdateCounter();

                var garrisonTab = new CommandCenterGarrisonContent();
                garrisonTab.TabButton = this.CreateTab(garrisonTab, Language.CommandCenter_Dialog.Tab_Garrisons,
                                                       TabButtonIcons.Garrison);
                garrisonTab.UpdateCounter();
                break;
            case DictionaryInfo.BuildingType.Embassy:
                this._tab = new TabControl("TabButton", "TabControl", null);
                this.AddChild(this._tab);
                this.CreateTab(new CommonBuildingContent(), Language.Embassy_Dialog.Tab_Info, TabButtonIcons.Info);
                this.CreateTab(new EmbassyContent(this._tab, false), Language.Embassy_Dialog.Tab_Reinforcements,
                               TabButtonIcons.Reinforcements);
                this.CreateTab(new EmbassyAssaultContent(this._tab), Language.Embassy_Dialog.Tab_ReadyForOnslaught,
                               TabButtonIcons.Assault);
                break;
            case DictionaryInfo.BuildingType.PalaceWarrior:
                this._tab = new TabControl("TabButton", "TabControl", null);
                this.AddChild(this._tab);
                this.CreateTab(new CommonBuildingContent(), Language.PalaceWarrior_Dialog.Tab_Info,
                               TabButtonIcons.Info);
                this.CreateTab(new HeroContent(), Language.PalaceWarrior_Dialog.Tab_Hero, TabButtonIcons.Hero);
                break;
            case DictionaryInfo.BuildingType.Castle:
                this._tab = new TabControl("TabButton", "TabControl", null);
                this.AddChild(this._tab);
                this.CreateTab(new CommonBuildingContent(), Language.Stronghold_Dialog.Tab_Info, TabButtonIcons.Info);
                this.CreateTab(new ProfileContent(), Language.Stronghold_Dialog.Tab_Profile, TabButtonIcons.Profile);
                this.CreateTab(new TownStatisticsContent(this._tab), Language.Stronghold_Dialog.Tab_Statistics,
                               TabButtonIcons.StatisticsСity);
                break;
            default:
                this.AddChild(new CommonBuildingContent());
                break;
        }
    }

    protected override void Reset()
    {
        if (this._tab != null)
        {
            if (this.Data != null)
            {
                if (this.Data.Contain("unitsTrainingSuccess"))
                {
                    this._tab.SetSelectedIndex(3, true);
                }
                else
                {
                    this._tab.SetSelectedIndex(this.Data.Get<int>("tabIndex"), true);
                }

                this.Data.Remove("unitsTrainingSuccess");

                this.Data.Set("tabIndex", this._tab.SelectedIndex);
            }

            this._tab.Changed += this.TabChanged;
        }

        base.Reset();
    }

    #endregion

    #region EVENTS HANDLERS

    private void TabChanged()
    {
        this.Data.Set("tabIndex", this._tab.SelectedIndex);

        var captionPanel = this.CaptionPanel;
        if (captionPanel == null)
        {
            return;
        }

        var researchContent = this._tab.GetTab(this.Data.Get<int>("tabIndex")) as ResearchContent;
        if (researchContent != null)
        {
            researchContent.UpdateCaption();
        }
        else
        {
            captionPanel.Caption = Language.BuildingInfo.Building + ": " +
                                   (string) Language.Buildings.Name[this._building.Id];
        }
    }

    private TabButton CreateTab(DynamicControl tabContent, string tabName, string spriteIcon)
    {
        if (this._tab == null)
        {
            return null;
        }
        var tabBtn = this._tab.AddTab(tabContent, spriteIcon);
        tabBtn.Text = tabName;
        return tabBtn;
    }

    public bool Back()
    {
        if (this._tab == null || this._building == null)
        {
            return false;
        }

        if (this.Data == null)
        {
            return false;
        }

        var idx = this.Data.Get<int>("tabIndex");
        var tab = this._tab.GetTab(idx) as BuildingContentControl;
        return tab != null && tab.Back();
    }

    public DynamicControl GetTabByIndex(int index)
    {
        return this._tab.GetTab(index);
    }

    public void SetTab(int tabIndex)
    {
        if (this._tab == null)
        {
            return;
        }

        if (tabIndex == this.Data.Get<int>("tabIndex"))
        {
            return;
        }

        if (this._tab.GetTab(this.Data.Get<int>("tabIndex")) == null)
        {
            return;
        }

        this._tab.SetSelectedIndex(tabIndex, false);
        this.Data.Set("tabIndex", this._tab.SelectedIndex);
        this._tab.Changed += this.TabChanged;
    }
    #endregion
}
