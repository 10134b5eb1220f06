/*
 * Drives the blacksmith armor-crafting material panel. It exposes bindable values for the armor
 * name, the silver cost, the result icon and four material slots, and it draws a stacked radial
 * chart of class shares. CreateControls fills the fixed values and caches sprites from the
 * instantiated layout. UpdatePercentage is then called with the slot dictionary, which it stores.
 * It resets every slot's visuals, re-marks each slot and recomputes the weighted class shares that
 * feed the chart. The slot click handlers read that stored dictionary and either raise ClickEvent
 * or open the material info panel.
 */
using System;
using System.Collections.Generic;
using EZData;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;
using Object = UnityEngine.Object;

public class CraftArmorSelectMaterialBlock : DynamicControl
{
    /// <summary>
    /// Each UI value is a readonly EZData Property exposed twice further down: as the Property
    /// object itself, for binding, and as a typed wrapper that calls GetValue and SetValue on it.
    /// </summary>
    private readonly Property<string> _privateSilverProperty = new Property<string>();
    private readonly Property<Texture2D> _privateResultMaterialClassProperty = new Property<Texture2D>();
    private readonly Property<Texture2D> _privateResultMaterialImageProperty = new Property<Texture2D>();
    private readonly Property<Texture2D> _privateFirstMaterialImageProperty = new Property<Texture2D>();
    private readonly Property<Texture2D> _privateSecondMaterialImageProperty = new Property<Texture2D>();
    private readonly Property<Texture2D> _privateThirdMaterialImageProperty = new Property<Texture2D>();
    private readonly Property<Texture2D> _privateFourthMaterialImageProperty = new Property<Texture2D>();
    private readonly Property<bool> _privateFirstMaterialEnabledProperty = new Property<bool>();
    private readonly Property<bool> _privateSecondMaterialEnabledProperty = new Property<bool>();
    private readonly Property<bool> _privateThirdMaterialEnabledProperty = new Property<bool>();
    private readonly Property<bool> _privateFourthMaterialEnabledProperty = new Property<bool>();
    private readonly Property<bool> _privateFirstMaterialPresentProperty = new Property<bool>();
    private readonly Property<bool> _privateSecondMaterialPresentProperty = new Property<bool>();
    private readonly Property<bool> _privateThirdMaterialPresentProperty = new Property<bool>();
    private readonly Property<bool> _privateFourthMaterialPresentProperty = new Property<bool>();
    private readonly Property<Texture2D> _privateOneMaterialClassProperty = new Property<Texture2D>();
    private readonly Property<Texture2D> _privateTwoMaterialClassProperty = new Property<Texture2D>();
    private readonly Property<Texture2D> _privateThereMaterialClassProperty = new Property<Texture2D>();
    private readonly Property<Texture2D> _privateFourMaterialClassProperty = new Property<Texture2D>();
    private readonly Property<string> _privateArmorNameProperty = new Property<string>();

    /// <summary>
    /// Only keeps the dictionary armor entry; its name, id and price are read later by
    /// CreateControls, UpdatePercentage and SetResult.
    /// </summary>
    public CraftArmorSelectMaterialBlock(DictionaryInfo.Armor armor)
        : base("BuildingsPanel/Blacksmith/Craft/CraftArmorPanel/SelectedCraftMaterials")
    {
        _armor = armor;
    }

    public Property<string> SilverProperty
    {
        get { return _privateSilverProperty; }
    }

    public string Silver
    {
        get { return SilverProperty.GetValue(); }
        set { SilverProperty.SetValue(value); }
    }

    public Property<Texture2D> ResultMaterialClassProperty
    {
        get { return _privateResultMaterialClassProperty; }
    }

    public Texture2D ResultMaterialClass
    {
        get { return ResultMaterialClassProperty.GetValue(); }
        set { ResultMaterialClassProperty.SetValue(value); }
    }

    public Property<Texture2D> ResultMaterialImageProperty
    {
        get { return _privateResultMaterialImageProperty; }
    }

    public Texture2D ResultMaterialImage
    {
        get { return ResultMaterialImageProperty.GetValue(); }
        set { ResultMaterialImageProperty.SetValue(value); }
    }

    public Property<Texture2D> FirstMaterialImageProperty
    {
        get { return _privateFirstMaterialImageProperty; }
    }

    public Texture2D FirstMaterialImage
    {
        get { return FirstMaterialImageProperty.GetValue(); }
        set { FirstMaterialImageProperty.SetValue(value); }
    }

    public Property<Texture2D> SecondMaterialImageProperty
    {
        get { return _privateSecondMaterialImageProperty; }
    }

    public Texture2D SecondMaterialImage
    {
        get { return SecondMaterialImageProperty.GetValue(); }
        set { SecondMaterialImageProperty.SetValue(value); }
    }

    public Property<Texture2D> ThirdMaterialImageProperty
    {
        get { return _privateThirdMaterialImageProperty; }
    }

    public Texture2D ThirdMaterialImage
    {
        get { return ThirdMaterialImageProperty.GetValue(); }
        set { ThirdMaterialImageProperty.SetValue(value); }
    }

    public Property<Texture2D> FourthMaterialImageProperty
    {
        get { return _privateFourthMaterialImageProperty; }
    }

    public Texture2D FourthMaterialImage
    {
        get { return FourthMaterialImageProperty.GetValue(); }
        set { FourthMaterialImageProperty.SetValue(value); }
    }

    public Property<bool> FirstMaterialEnabledProperty
    {
        get { return _privateFirstMaterialEnabledProperty; }
    }

    public bool FirstMaterialEnabled
    {
        get { return FirstMaterialEnabledProperty.GetValue(); }
        set { FirstMaterialEnabledProperty.SetValue(value); }
    }

    public Property<bool> SecondMaterialEnabledProperty
    {
        get { return _privateSecondMaterialEnabledProperty; }
    }

    public bool SecondMaterialEnabled
    {
        get { return SecondMaterialEnabledProperty.GetValue(); }
        set { SecondMaterialEnabledProperty.SetValue(value); }
    }

    public Property<bool> ThirdMaterialEnabledProperty
    {
        get { return _privateThirdMaterialEnabledProperty; }
    }

    public bool ThirdMaterialEnabled
    {
        get { return ThirdMaterialEnabledProperty.GetValue(); }
        set { ThirdMaterialEnabledProperty.SetValue(value); }
    }

    public Property<bool> FourthMaterialEnabledProperty
    {
        get { return _privateFourthMaterialEnabledProperty; }
    }

    public bool FourthMaterialEnabled
    {
        get { return FourthMaterialEnabledProperty.GetValue(); }
        set { FourthMaterialEnabledProperty.SetValue(value); }
    }

    public Property<bool> FirstMaterialPresentProperty
    {
        get { return _privateFirstMaterialPresentProperty; }
    }

    public bool FirstMaterialPresent
    {
        get { return FirstMaterialPresentProperty.GetValue(); }
        set { FirstMaterialPresentProperty.SetValue(value); }
    }

    public Property<bool> SecondMaterialPresentProperty
    {
        get { return _privateSecondMaterialPresentProperty; }
    }

    public bool SecondMaterialPresent
    {
        get { return SecondMaterialPresentProperty.GetValue(); }
        set { SecondMaterialPresentProperty.SetValue(value); }
    }

    public Property<bool> ThirdMaterialPresentProperty
    {
        get { return _privateThirdMaterialPresentProperty; }
    }

    public bool ThirdMaterialPresent
    {
        get { return ThirdMaterialPresentProperty.GetValue(); }
        set { ThirdMaterialPresentProperty.SetValue(value); }
    }

    public Property<bool> FourthMaterialPresentProperty
    {
        get { return _privateFourthMaterialPresentProperty; }
    }

    public bool FourthMaterialPresent
    {
        get { return FourthMaterialPresentProperty.GetValue(); }
        set { FourthMaterialPresentProperty.SetValue(value); }
    }

    public Property<Texture2D> OneMaterialClassProperty
    {
        get { return _privateOneMaterialClassProperty; }
    }

    public Texture2D OneMaterialClass
    {
        get { return OneMaterialClassProperty.GetValue(); }
        set { OneMaterialClassProperty.SetValue(value); }
    }

    public Property<Texture2D> TwoMaterialClassProperty
    {
        get { return _privateTwoMaterialClassProperty; }
    }

    public Texture2D TwoMaterialClass
    {
        get { return TwoMaterialClassProperty.GetValue(); }
        set { TwoMaterialClassProperty.SetValue(value); }
    }

    public Property<Texture2D> ThereMaterialClassProperty
    {
        get { return _privateThereMaterialClassProperty; }
    }

    public Texture2D ThereMaterialClass
    {
        get { return ThereMaterialClassProperty.GetValue(); }
        set { ThereMaterialClassProperty.SetValue(value); }
    }

    public Property<Texture2D> FourMaterialClassProperty
    {
        get { return _privateFourMaterialClassProperty; }
    }

    public Texture2D FourMaterialClass
    {
        get { return FourMaterialClassProperty.GetValue(); }
        set { FourMaterialClassProperty.SetValue(value); }
    }

    public Property<string> ArmorNameProperty
    {
        get { return _privateArmorNameProperty; }
    }

    public string ArmorName
    {
        get { return ArmorNameProperty.GetValue(); }
        set { ArmorNameProperty.SetValue(value); }
    }

    private UISprite _epicSprite;
    private UISprite _legendarySprite;
    private UISprite _magicSprite;
    private UISprite _unusualSprite;
    private UISprite _usualSprite;
    private UISprite _simpleSprite;
    private UISprite _oneSprite;
    private UISprite _twoSprite;
    private UISprite _thereSprite;
    private UISprite _fourSprite;
    /// <summary>
    /// Each class's share of the weighted total, from 0 to 100. UpdatePercentage sets them and the
    /// fill calculations read them. When computed they sum to 100; otherwise all six are zero.
    /// </summary>
    private double _usualPecent;
    private double _unusualPecent;
    private double _simplePecent;
    private double _magicPecent;
    private double _legendaryPecent;
    private double _epicPecent;
    private MaterialClassType _activeRadialSprite;
    private readonly DictionaryInfo.Armor _armor;
    private MaterialHelper _helper;

    /// <summary>
    /// Slot states keyed by slot. UpdatePercentage assigns it, and the click handlers and
    /// SelectMaterial read it, so it must be set before any of them runs.
    /// </summary>
    public Dictionary<MaterialSlot, CraftSelectedMaterial> EnabledMaterials;
    public Dictionary<MaterialClassType, int> SelectedMaterials;
    /// <summary>
    /// Raised with the clicked slot and the whole slot dictionary, only when that slot's entry is
    /// both Enabled and Present; may be left null.
    /// </summary>
    public Parameter2Handler<MaterialSlot, Dictionary<MaterialSlot, CraftSelectedMaterial>> ClickEvent;

    protected override void CreateControls()
    {
        base.CreateControls();
        ArmorName = _armor.Name;
        // The icon comes from the game dictionary looked up by the armor's id, not from the passed
        // entry itself.
        SetImage(ResultMaterialImageProperty, Core.Game.Dictionary.Armors[_armor.Id].IconURL);
        // A missing price shows as "0"; otherwise the string is red-marked when the current city
        // lacks enough silver (see GetPriceValue).
        Silver = _armor.ResourcePrice != null
                     ? GetPriceValue(ResourceType.Silver, _armor.ResourcePrice.Value)
                     : "0";
        // The helper holds the four slot textures whose alpha UpdatePercentage dims for missing
        // materials.
        _helper = Instance.GetComponentInChildren<MaterialHelper>();
        // Slot sprites are taken from children 0, 1, 3 and 4 of "Textures", by index, so
        // reordering those children in the layout rebinds the slots to other objects.
        _oneSprite = Instance.transform.Find("Textures").GetChild(0).GetComponentInChildren<UISprite>();
        _twoSprite = Instance.transform.Find("Textures").GetChild(1).GetComponentInChildren<UISprite>();
        _thereSprite = Instance.transform.Find("Textures").GetChild(3).GetComponentInChildren<UISprite>();
        _fourSprite = Instance.transform.Find("Textures").GetChild(4).GetComponentInChildren<UISprite>();
        // One colour sprite per material class forms the radial chart; only their fillAmount is
        // written afterwards.
        _epicSprite =
            Instance.transform.Find("Textures/Main/Colors/Epic").GetComponentInChildren
                <UISprite>();
        _legendarySprite =
            Instance.transform.Find("Textures/Main/Colors/Legendary").GetComponentInChildren
                <UISprite>();
        _magicSprite =
            Instance.transform.Find("Textures/Main/Colors/Magic").GetComponentInChildren
                <UISprite>();
        _unusualSprite =
            Instance.transform.Find("Textures/Main/Colors/Unusual").GetComponentInChildren
                <UISprite>();
        _usualSprite =
            Instance.transform.Find("Textures/Main/Colors/Usual").GetComponentInChildren
                <UISprite>();
        _simpleSprite =
            Instance.transform.Find("Textures/Main/Colors/Simple").GetComponentInChildren
                <UISprite>();
    }

    #region Editors

    /// <summary>
    /// Has three outcomes: an absent slot does nothing, an Enabled and Present slot raises
    /// ClickEvent, and an Enabled but not Present slot opens MaterialInfoPanel. A slot that is not
    /// Enabled does nothing.
    /// </summary>
    public void OneClick()
    {
        if (!EnabledMaterials.ContainsKey(MaterialSlot.One)) return;
        // Both the ClickEvent call and the panel check read the same entry, and their conditions
        // are mutually exclusive, so at most one of them fires.
        if (ClickEvent != null && EnabledMaterials[MaterialSlot.One].Enabled &&
            EnabledMaterials[MaterialSlot.One].Present)
            ClickEvent(MaterialSlot.One, EnabledMaterials);
        if (!EnabledMaterials[MaterialSlot.One].Present && EnabledMaterials[MaterialSlot.One].Enabled)
            PanelManager.Instance.OpenPanel(typeof (MaterialInfoPanel));
    }

    /// <summary>
    /// Same three-way handling as OneClick, for slot Two.
    /// </summary>
    public void TwoClick()
    {
        if (!EnabledMaterials.ContainsKey(MaterialSlot.Two)) return;
        if (ClickEvent != null && EnabledMaterials[MaterialSlot.Two].Enabled &&
            EnabledMaterials[MaterialSlot.Two].Present)
            ClickEvent(MaterialSlot.Two, EnabledMaterials);
        if (!EnabledMaterials[MaterialSlot.Two].Present && EnabledMaterials[MaterialSlot.Two].Enabled)
            PanelManager.Instance.OpenPanel(typeof (MaterialInfoPanel));
    }

    /// <summary>
    /// Same three-way handling as OneClick, for slot There.
    /// </summary>
    public void ThereClick()
    {
        if (!EnabledMaterials.ContainsKey(MaterialSlot.There)) return;
        if (ClickEvent != null && EnabledMaterials[MaterialSlot.There].Enabled &&
            EnabledMaterials[MaterialSlot.There].Present)
            ClickEvent(MaterialSlot.There, EnabledMaterials);
        if (!EnabledMaterials[MaterialSlot.There].Present && EnabledMaterials[MaterialSlot.There].Enabled)
            PanelManager.Instance.OpenPanel(typeof (MaterialInfoPanel));
    }

    /// <summary>
    /// Same three-way handling as OneClick, for slot Four.
    /// </summary>
    public void FourClick()
    {
        if (!EnabledMaterials.ContainsKey(MaterialSlot.Four)) return;
        if (ClickEvent != null && EnabledMaterials[MaterialSlot.Four].Enabled &&
            EnabledMaterials[MaterialSlot.Four].Present)
            ClickEvent(MaterialSlot.Four, EnabledMaterials);
        if (!EnabledMaterials[MaterialSlot.Four].Present && EnabledMaterials[MaterialSlot.Four].Enabled)
            PanelManager.Instance.OpenPanel(typeof (MaterialInfoPanel));
    }

    /// <summary>
    /// Rebuilds the whole block from scratch on every call. It clears all slot visuals, re-marks
    /// each slot from its entry, then weights the classed slots into shares and fills the radial
    /// chart, or empties it if any Enabled slot lacks its material.
    /// </summary>
    public void UpdatePercentage(Dictionary<MaterialSlot, CraftSelectedMaterial> enabledMaterials,
                                 Dictionary<MaterialClassType, int> selectedMaterials)
    {
        // Re-setting the armor icon here overwrites any icon that SetResult showed earlier.
        SetImage(ResultMaterialImageProperty, Core.Game.Dictionary.Armors[_armor.Id].IconURL);
        // Stays true unless some Undefined slot is Enabled but not Present; a false value blanks
        // the chart below.
        var present = true;
        EnabledMaterials = enabledMaterials;
        SelectedMaterials = selectedMaterials;

        Silver = _armor.ResourcePrice != null
                     ? GetPriceValue(ResourceType.Silver, _armor.ResourcePrice.Value)
                     : "0";

        // Every slot is cleared first, so slots missing from the dictionary end up blank, white
        // and at full alpha.
        SetImageFromResource(OneMaterialClassProperty, null);
        SetImageFromResource(TwoMaterialClassProperty, null);
        SetImageFromResource(ThereMaterialClassProperty, null);
        SetImageFromResource(FourMaterialClassProperty, null);

        SetImage(FirstMaterialImageProperty, null);
        SetImage(SecondMaterialImageProperty, null);
        SetImage(ThirdMaterialImageProperty, null);
        SetImage(FourthMaterialImageProperty, null);
        FirstMaterialEnabled = false;
        SecondMaterialEnabled = false;
        ThirdMaterialEnabled = false;
        FourthMaterialEnabled = false;
        FirstMaterialPresent = false;
        SecondMaterialPresent = false;
        ThirdMaterialPresent = false;
        FourthMaterialPresent = false;
        double simple = 0;
        double usual = 0;
        double unusual = 0;
        double magic = 0;
        double legenadry = 0;
        double epic = 0;
        _oneSprite.color = new Color(1, 1, 1);
        _twoSprite.color = new Color(1, 1, 1);
        _thereSprite.color = new Color(1, 1, 1);
        _fourSprite.color = new Color(1, 1, 1);
        _helper.FirsTexture.alpha = 1f;
        _helper.SecondTexture.alpha = 1f;
        _helper.ThirdTexture.alpha = 1f;
        _helper.FourthTexture.alpha = 1f;
        // A slot with a class gets its class background and icon. An Undefined slot only changes
        // the bound flags and, if its material is missing, its tint.
        foreach (var enabledMaterial in EnabledMaterials)
        {
            if (enabledMaterial.Value.ClassType != MaterialClassType.Undefined)
                SelectMaterial(enabledMaterial.Key, enabledMaterial.Value.Type);
            switch (enabledMaterial.Value.ClassType)
            {
                case MaterialClassType.Undefined:
                    // The bound ...Enabled flag is set true exactly when the Undefined entry's
                    // Enabled is false. For other slots it stays false from the reset above.
                    if (!enabledMaterial.Value.Enabled)
                        switch (enabledMaterial.Key)
                        {
                            case MaterialSlot.One:
                                FirstMaterialEnabled = true;
                                break;
                            case MaterialSlot.Two:
                                SecondMaterialEnabled = true;
                                break;
                            case MaterialSlot.There:
                                ThirdMaterialEnabled = true;
                                break;
                            case MaterialSlot.Four:
                                FourthMaterialEnabled = true;
                                break;
                        }
                    else if (!enabledMaterial.Value.Present)
                    {
                        present = false;
                        switch (enabledMaterial.Key)
                        {
                            case MaterialSlot.One:
                                SetImage(FirstMaterialImageProperty,
                                         Core.Game.Dictionary.Materials[enabledMaterial.Value.Type].Icon);
                                _helper.FirsTexture.alpha = 0.5f;
                                _oneSprite.color = new Color(1, 0, 0);
                                FirstMaterialPresent = true;
                                break;
                            case MaterialSlot.Two:
                                SetImage(SecondMaterialImageProperty,
                                         Core.Game.Dictionary.Materials[enabledMaterial.Value.Type].Icon);
                                _helper.SecondTexture.alpha = 0.5f;
                                _twoSprite.color = new Color(1, 0, 0);
                                SecondMaterialPresent = true;
                                break;
                            case MaterialSlot.There:
                                SetImage(ThirdMaterialImageProperty,
                                         Core.Game.Dictionary.Materials[enabledMaterial.Value.Type].Icon);
                                _helper.ThirdTexture.alpha = 0.5f;
                                _thereSprite.color = new Color(1, 0, 0);
                                ThirdMaterialPresent = true;
                                break;
                            case MaterialSlot.Four:
                                SetImage(FourthMaterialImageProperty,
                                         Core.Game.Dictionary.Materials[enabledMaterial.Value.Type].Icon);
                                _helper.FourthTexture.alpha = 0.5f;
                                _fourSprite.color = new Color(1, 0, 0);
                                FourthMaterialPresent = true;
                                break;
                        }
                    }
                    break;
            }
        }

        // Undefined slots fall through the switch and add nothing to any count.
        foreach (var material in enabledMaterials)
        {
            switch (material.Value.ClassType)
            {
                case MaterialClassType.Simple:
                    simple++;
                    break;
                case MaterialClassType.Usual:
                    usual++;
                    break;
                case MaterialClassType.Unusual:
                    unusual++;
                    break;
                case MaterialClassType.Magic:
                    magic++;
                    break;
                case MaterialClassType.Epic:
                    epic++;
                    break;
                case MaterialClassType.Legendary:
                    legenadry++;
                    break;
            }
        }

        // Weights halve from Simple (32) to Legendary (1), with Epic at 2. For example, one Simple
        // and one Usual slot give 32 + 16 = 48.
        var count = simple*32 + usual*16 + unusual*8 + magic*4 + epic*2 + legenadry*1;
        // Needs every Enabled slot to have its material and at least one classed slot; otherwise
        // each share is zeroed and the chart empties.
        if (present && count > 0)
        {
            // Continuing the example, Simple gets 100*32/48 ≈ 66.67 and Usual 100*16/48 ≈ 33.33;
            // the six shares always total 100.
            _simplePecent = 100*(simple*32/count);
            _usualPecent = 100*(usual*16/count);
            _unusualPecent = 100*(unusual*8/count);
            _magicPecent = 100*(magic*4/count);
            _epicPecent = 100*(epic*2/count);
            _legendaryPecent = 100*(legenadry*1/count);

            ShowPercentegeValue(100);
        }
        else
        {
            _simplePecent = 0;
            _usualPecent = 0;
            _unusualPecent = 0;
            _magicPecent = 0;
            _epicPecent = 0;
            _legendaryPecent = 0;
            ShowPercentegeValue(0);
        }
    }

    /// <summary>
    /// Empties every class sprite of the radial chart without touching the stored shares.
    /// </summary>
    public void ResetDiagram()
    {
        _epicSprite.fillAmount = 0;
        _legendarySprite.fillAmount = 0;
        _magicSprite.fillAmount = 0;
        _unusualSprite.fillAmount = 0;
        _usualSprite.fillAmount = 0;
        _simpleSprite.fillAmount = 0;
    }

    /// <summary>
    /// Reads the class from EnabledMaterials[id], so the dictionary must already hold that slot.
    /// The material type passed in selects only the icon.
    /// </summary>
    public void SelectMaterial(MaterialSlot id, MaterialType type)
    {
        switch (id)
        {
            case MaterialSlot.One:
                // The background resource name is the prefix followed by the class's integer
                // value; a class whose value is 3 loads "material_background3".
                SetImageFromResource(OneMaterialClassProperty,
                                     "materialClassBackground/material_background" +
                                     (int) EnabledMaterials[id].ClassType);
                SetImage(FirstMaterialImageProperty, Core.Game.Dictionary.Materials[type].Icon);
                break;
            case MaterialSlot.Two:
                SetImageFromResource(TwoMaterialClassProperty,
                                     "materialClassBackground/material_background" +
                                     (int) EnabledMaterials[id].ClassType);
                SetImage(SecondMaterialImageProperty, Core.Game.Dictionary.Materials[type].Icon);
                break;
            case MaterialSlot.There:
                SetImageFromResource(ThereMaterialClassProperty,
                                     "materialClassBackground/material_background" +
                                     (int) EnabledMaterials[id].ClassType);
                SetImage(ThirdMaterialImageProperty, Core.Game.Dictionary.Materials[type].Icon);
                break;
            case MaterialSlot.Four:
                SetImageFromResource(FourMaterialClassProperty,
                                     "materialClassBackground/material_background" +
                                     (int) EnabledMaterials[id].ClassType);
                SetImage(FourthMaterialImageProperty, Core.Game.Dictionary.Materials[type].Icon);
                break;
        }
    }

    #endregion

    /// <summary>
    /// Formats a resource amount for display and marks it red when the city cannot afford it. The
    /// city defaults to the user's current city.
    /// </summary>
    protected string GetPriceValue(ResourceType type, int count, CityData city = null)
    {
        if (city == null)
        {
            city = Core.Game.User.CurrentCity;
        }

        // Negative amounts are shown and checked as zero.
        if (count < 0)
        {
            count = 0;
        }

        string result = Helper.ConvertIntNumberToString(count);

        if (!IsResourcesEnough(type, count, city.Id))
        {
            // Wraps the number in an inline colour tag, red, that the UI label renders.
            result = string.Format("[FF0000]{0}[-]", result);
        }

        return result;
    }

    /// <summary>
    /// Affordable when the amount does not exceed the city's stock, so an exact match counts as
    /// enough.
    /// </summary>
    private bool IsResourcesEnough(ResourceType type, int count, int cityId)
    {
        return (count <= DataHelper.GetResourceCount(type, cityId));
    }

    /// <summary>
    /// Sets each class sprite to its own share plus the fill of the nearest lower class that has a
    /// share, which stacks the sprites into a cumulative radial chart. Lower classes are set first
    /// because GetLowerAmount reads their freshly written fillAmount. With shares of 66.67 and
    /// 33.33 and percent 100, Simple fills 0.667 and Usual fills 0.667 + 0.333 = 1.0.
    /// </summary>
    private void ShowPercentegeValue(int percent)
    {
        // With percent 0 every share is already zero, so every sprite gets 0.
        _simpleSprite.fillAmount = GetLowerAmount(MaterialClassType.Simple, true, percent) +
                                   (float) ((_simplePecent/100)*percent)*0.01f;
        _usualSprite.fillAmount = GetLowerAmount(MaterialClassType.Usual, true, percent) +
                                  (float) ((_usualPecent/100)*percent)*0.01f;
        _unusualSprite.fillAmount = GetLowerAmount(MaterialClassType.Unusual, true, percent) +
                                    (float) ((_unusualPecent/100)*percent)*0.01f;
        _magicSprite.fillAmount = GetLowerAmount(MaterialClassType.Magic, true, percent) +
                                  (float) ((_magicPecent/100)*percent)*0.01f;
        _epicSprite.fillAmount = GetLowerAmount(MaterialClassType.Epic, true, percent) +
                                 (float) ((_epicPecent/100)*percent)*0.01f;
        _legendarySprite.fillAmount = GetLowerAmount(MaterialClassType.Legendary, true, percent) +
                                      (float) ((_legendaryPecent/100)*percent)*0.01f;
    }

    /// <summary>
    /// Returns the first of Usual, Unusual, Magic, Legendary and Epic, checked in that order, that
    /// has a share and lies above _activeRadialSprite in the enum's underlying order. Otherwise it
    /// returns Undefined; Simple is never returned.
    /// </summary>
    private MaterialClassType GetNextRadialSprite()
    {
        if (_usualPecent > 0 && _activeRadialSprite < MaterialClassType.Usual) return MaterialClassType.Usual;
        if (_unusualPecent > 0 && _activeRadialSprite < MaterialClassType.Unusual) return MaterialClassType.Unusual;
        if (_magicPecent > 0 && _activeRadialSprite < MaterialClassType.Magic) return MaterialClassType.Magic;
        if (_legendaryPecent > 0 && _activeRadialSprite < MaterialClassType.Legendary) return MaterialClassType.Legendary;
        if (_epicPecent > 0 && _activeRadialSprite < MaterialClassType.Epic) return MaterialClassType.Epic;
        return MaterialClassType.Undefined;
    }

    /// <summary>
    /// On the root call, a class with no share gets 0 so its sprite stays empty. Otherwise it walks
    /// down the chain Legendary, Epic, Magic, Unusual, Usual, Simple with root false, returning the
    /// current fillAmount of the first lower class that has a share, or 0 if none does.
    /// </summary>
    private float GetLowerAmount(MaterialClassType type, bool root, int percent)
    {
        switch (type)
        {
            case MaterialClassType.Simple:
                // For Simple with a nonzero share on the root call, neither test matches and the
                // final return gives 0, since nothing lies below it.
                if (_simplePecent == 0 && root) return 0;
                if (_simplePecent != 0 && !root) return _simpleSprite.fillAmount;
                return 0;
            case MaterialClassType.Usual:
                if (_usualPecent == 0 && root) return 0;
                if (_usualPecent != 0 && !root) return _usualSprite.fillAmount;
                return GetLowerAmount(MaterialClassType.Simple, false, percent);
            case MaterialClassType.Unusual:
                if (_unusualPecent == 0 && root) return 0;
                if (_unusualPecent != 0 && !root) return _unusualSprite.fillAmount;
                return GetLowerAmount(MaterialClassType.Usual, false, percent);
            case MaterialClassType.Magic:
                if (_magicPecent == 0 && root) return 0;
                if (_magicPecent != 0 && !root) return _magicSprite.fillAmount;
                return GetLowerAmount(MaterialClassType.Unusual, false, percent);
            case MaterialClassType.Epic:
                if (_epicPecent == 0 && root) return 0;
                if (_epicPecent != 0 && !root) return _epicSprite.fillAmount;
                return GetLowerAmount(MaterialClassType.Magic, false, percent);
            case MaterialClassType.Legendary:
                if (_legendaryPecent == 0 && root) return 0;
                if (_legendaryPecent != 0 && !root) return _legendarySprite.fillAmount;
                return GetLowerAmount(MaterialClassType.Epic, false, percent);
            default:
                return 0;
        }
    }

    /// <summary>
    /// Shows the crafted armor's class background and its icon, looked up by the result's id; the
    /// next UpdatePercentage resets the icon to the armor being crafted.
    /// </summary>
    public void SetResult(Data.ArmorData data)
    {
        SetImageFromResource(ResultMaterialClassProperty,
                             "materialClassBackground/material_background" + (int) data.ClassType);
        SetImage(ResultMaterialImageProperty, Core.Game.Dictionary.Armors[data.Id].IconURL);
    }

    /// <summary>
    /// Clears only the class background; the result icon is left as it was.
    /// </summary>
    public void ClearResult()
    {
        SetImageFromResource(ResultMaterialClassProperty, null);
    }
}

/// <summary>
/// Per-slot state read by the block above. ClassType Undefined marks a slot without a chosen class,
/// while Enabled and Present decide click handling, the bound flags and the red highlight.
/// </summary>
public class CraftSelectedMaterial
{
    public MaterialType Type;
    public MaterialClassType ClassType;
    public int Count;
    public bool Enabled;
    public bool Present;

    public CraftSelectedMaterial(MaterialType type, MaterialClassType classType, int count, bool enabled, bool present)
    {
        Type = type;
        ClassType = classType;
        Count = count;
        Enabled = enabled;
        Present = present;
    }
}
