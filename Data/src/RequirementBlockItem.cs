/*
 * Shows one requirement and sends the player to fulfil it. CreateControls tests the requirement
 * against the building, research and hero skill kinds in turn. It fills the text as "name (level,
 * level word)" and sets the icon from the matching dictionary entry. ImproveClick tests the same
 * kinds and opens the building panel, moves inside or opens the research view, or opens the hero
 * skills. A requirement of any other kind gets only the button caption, and clicking it only plays
 * the sound.
 */
using DictionaryInfo;
using EZData;
using UnityEngine;

/// <summary>
/// One unmet requirement (a building, research or hero skill level) with a button that leads to
/// where it can be fulfilled.
/// </summary>
public class RequirementBlockItem : BaseBlock
{
    /// <summary>
    /// Set once in the constructor; both CreateControls and ImproveClick branch on its runtime
    /// type.
    /// </summary>
    private readonly RequirementBase _requirement;
    private readonly Property<Texture2D> _privateImageProperty = new Property<Texture2D>();
    private readonly Property<string> _privateTextProperty = new Property<string>();
    private readonly Property<string> _privateImproveButtonTextProperty = new Property<string>();
    private readonly Property<GameObject> _privateImproveButtonGameObjectProperty = new Property<GameObject>();

    public RequirementBlockItem(RequirementBase requirement)
        : base("Blocks/RequirementItem")
    {
        _requirement = requirement;
    }

    public Property<Texture2D> ImageProperty
    {
        get { return _privateImageProperty; }
    }

    public Texture2D Image
    {
        get { return ImageProperty.GetValue(); }
        set { ImageProperty.SetValue(value); }
    }

    public Property<string> TextProperty
    {
        get { return _privateTextProperty; }
    }

    public string Text
    {
        get { return TextProperty.GetValue(); }
        set { TextProperty.SetValue(value); }
    }

    public Property<string> ImproveButtonTextProperty
    {
        get { return _privateImproveButtonTextProperty; }
    }

    public string ImproveButtonText
    {
        get { return ImproveButtonTextProperty.GetValue(); }
        set { ImproveButtonTextProperty.SetValue(value); }
    }

    public Property<GameObject> ImproveButtonGameObjectProperty
    {
        get { return _privateImproveButtonGameObjectProperty; }
    }

    public GameObject ImproveButtonGameObject
    {
        get { return ImproveButtonGameObjectProperty.GetValue(); }
        set { ImproveButtonGameObjectProperty.SetValue(value); }
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        // Set before the type checks, so a requirement of any kind, even an unknown one, gets the
        // caption.
        ImproveButtonText = Language.Common.GoTo;

        var building = _requirement as BuildingRequirement;
        if (building != null)
        {
            // For example, a building required at level 5 reads "<name> (5 <level word>)"; the
            // third placeholder is the localized word for level.
            Text = string.Format("{0} ({1} {2})", (string)Language.Buildings.Name[building.BuildingId], building.Level,
                Language.Researches_Dialog.Level);
            var info = Core.Game.Dictionary.Buildings[building.BuildingId];
            // When the entry has no store icon, the image stays unset.
            if (info.StoreIcon != null)
                SetImage(ImageProperty, info.StoreIcon);
            return;
        }

        var research = _requirement as ResearchRequirement;
        if (research != null)
        {
            Text = string.Format("{0} ({1} {2})", (string)Language.Researches.Name[(int)research.ResearchType], research.Level,
                Language.Researches_Dialog.Level);
            var info = DataHelper.GetResearch(research.ResearchType);
            if (info.Icon != null)
                SetImage(ImageProperty, info.Icon);
            return;
        }

        var skill = _requirement as HeroSkillRequirement;
        if (skill != null)
        {
            // Skill rows take their level word from a different localized table than building and
            // research rows.
            Text = string.Format("{0} ({1} {2})", (string)Language.Hero_Skills.Name[skill.SkillId], skill.Level,
                Language.PalaceWarrior_AnySkill_Screen.Level);
            var info = Core.Game.Dictionary.HeroSkills[skill.SkillId];
            if (info.Icon != null)
                SetImage(ImageProperty, info.Icon);
        }
    }

    /// <summary>
    /// Opens the required building at the wanted level, steps to the required research (inside the
    /// research view the way back is kept in the panel data for ResearchImproveBlock), or opens the
    /// hero skills.
    /// </summary>
    public void ImproveClick()
    {
        SoundManager.Instance.PlaySoundByName("click_base");

        var building = _requirement as BuildingRequirement;
        if (building != null)
        {
            // Looks up the building of that type in this block's city. If the city has none, the
            // click does nothing beyond the sound. The required level is passed so the panel opens
            // at that level.
            var buildingData = DataHelper.GetBuildingByType(building.BuildingType, Data.CityId);
            if (buildingData != null)
                PanelManager.OpenBuildingPanel(buildingData, -1, building.Level);
            return;
        }

        var research = _requirement as ResearchRequirement;
        if (research != null)
        {
            // Outside the research view, a fresh research panel opens on the required research and
            // level.
            var content = FindParent<ResearchContent>();
            if (content == null)
            {
                PanelManager.OpenResearches(Data.CityId, research.ResearchType, research.Level);
                return;
            }

            var current = Data.ResearchType;
            // Before moving, the research being viewed and its required level are stored under
            // keys named after the required research, and that research's level becomes the
            // current "requiredLevel". For example, viewing A at required level 3, with B needed
            // at level 2, stores "class_B" = A, "requiredLevel_B" = 3 and "requiredLevel" = 2.
            Data.Set("class_" + research.ResearchType, current);
            Data.Set("requiredLevel_" + research.ResearchType, Data.Get<int>("requiredLevel"));
            Data.Set("requiredLevel", research.Level);

            var currentInfo = DataHelper.GetResearch(current);
            var requiredInfo = DataHelper.GetResearch(research.ResearchType);
            // One Back leaves the current research. If the required research belongs to another
            // class, a second Back leaves the class as well, and that other class is opened before
            // the research is selected.
            content.Back();
            if (currentInfo.Class != requiredInfo.Class)
            {
                content.Back();
                content.SelectClass(requiredInfo.Class, true);
            }
            content.SelectResearch(research.ResearchType);
            return;
        }

        // A hero skill requirement opens the skills of this block's city.
        if (_requirement is HeroSkillRequirement)
            PanelManager.ShowHeroSkills(Data.CityId);
    }
}
