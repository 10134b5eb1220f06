/*
 * Lets the player pick a quality class for one material slot of the armor being crafted. The
 * dialog holds the panel's selection dictionary by reference. A tile click writes the new class
 * straight into that slot's entry and then raises MaterialSelected with no arguments, leaving the
 * owner to re-read the dictionary and close the dialog. On creation it shows the slot's current
 * class and material icon. Then, for each class the user owns of the slot's material type, it
 * subtracts the uses by other slots and enables only the tiles with units left. The view binds to
 * each value through a Property plus a plain get/set wrapper over it.
 */
using Braredex.Vikings.Server.API.Dictionary;
using System;
using System.Collections.Generic;
using EZData;
using UnityEngine;

public class SelectMaterialDialog : DynamicControl
{
    /// <summary>
    /// Key into _selected for the slot being edited. All lookups and writes below go through
    /// _selected[_slot].
    /// </summary>
    private readonly MaterialSlot _slot;
    /// <summary>
    /// Same dictionary instance the panel holds. Changes here are what the panel sees after
    /// MaterialSelected fires.
    /// </summary>
    private readonly Dictionary<MaterialSlot, CraftSelectedMaterial> _selected;


    /// <summary>
    /// Raised after a tile changes the slot's class, or when the background is clicked. The owner
    /// checks the dictionary and closes the dialog in response.
    /// </summary>
    public EmptyHandler MaterialSelected;

    private readonly Property<Vector3> _privatePositionProperty = new Property<Vector3>();
    private readonly Property<Texture2D> _privateSelectedMaterialClassProperty = new Property<Texture2D>();
    private readonly Property<Texture2D> _privateSelectedImageProperty = new Property<Texture2D>();
    /// <summary>
    /// Index of the highlighted class line. It starts from the slot's class cast to int, and each
    /// click handler sets its own fixed number.
    /// </summary>
    private readonly Property<int> _privateLineSelectedProperty = new Property<int>();

    /// <summary>
    /// One icon per class tile, set only when that tile is enabled.
    /// </summary>
    private readonly Property<Texture2D> _privateSimpleMaterialImageProperty = new Property<Texture2D>();
    private readonly Property<Texture2D> _privateUsualMaterialImageProperty = new Property<Texture2D>();
    private readonly Property<Texture2D> _privateUnusualMaterialImageProperty = new Property<Texture2D>();
    private readonly Property<Texture2D> _privateMagicMaterialImageProperty = new Property<Texture2D>();
    private readonly Property<Texture2D> _privateLegendaryMaterialImageProperty = new Property<Texture2D>();
    private readonly Property<Texture2D> _privateEpicMaterialImageProperty = new Property<Texture2D>();

    /// <summary>
    /// Whether each class tile can be clicked. Each click handler checks its flag before changing
    /// anything.
    /// </summary>
    private readonly Property<bool> _privateSimpleEnabledProperty = new Property<bool>();
    private readonly Property<bool> _privateUsualEnabledProperty = new Property<bool>();
    private readonly Property<bool> _privateUnusualEnabledProperty = new Property<bool>();
    private readonly Property<bool> _privateMagicEnabledProperty = new Property<bool>();
    private readonly Property<bool> _privateLegendaryEnabledProperty = new Property<bool>();
    private readonly Property<bool> _privateEpicEnabledProperty = new Property<bool>();

    /// <summary>
    /// Text shown under each tile, formatted as "x" followed by the number of units left.
    /// </summary>
    private readonly Property<string> _privateSimpleCountProperty = new Property<string>();
    private readonly Property<string> _privateUsualCountProperty = new Property<string>();
    private readonly Property<string> _privateUnusualCountProperty = new Property<string>();
    private readonly Property<string> _privateMagicCountProperty = new Property<string>();
    private readonly Property<string> _privateLegendaryCountProperty = new Property<string>();
    private readonly Property<string> _privateEpicCountProperty = new Property<string>();

    /// <summary>
    /// Stores the slot and dictionary only. Reading them is deferred to CreateControls.
    /// </summary>
    public SelectMaterialDialog(MaterialSlot slot, Dictionary<MaterialSlot, CraftSelectedMaterial> selected) : base("BuildingsPanel/Blacksmith/Craft/CraftArmorPanel/CraftSelectMaterial")
    {
        _slot = slot;
        _selected = selected;
    }

    /// <summary>
    /// Every Property below follows this pattern: a private instance exposed as-is for binding,
    /// plus a typed wrapper calling GetValue and SetValue.
    /// </summary>
    public Property<Vector3> PositionProperty
    {
        get { return _privatePositionProperty; }
    }

    public Vector3 Position
    {
        get { return PositionProperty.GetValue(); }
        set { PositionProperty.SetValue(value); }
    }

    public Property<Texture2D> SelectedMaterialClassProperty
    {
        get { return _privateSelectedMaterialClassProperty; }
    }

    public Texture2D SelectedMaterialClass
    {
        get { return SelectedMaterialClassProperty.GetValue(); }
        set { SelectedMaterialClassProperty.SetValue(value); }
    }

    public Property<Texture2D> SelectedImageProperty
    {
        get { return _privateSelectedImageProperty; }
    }

    public Texture2D SelectedImage
    {
        get { return SelectedImageProperty.GetValue(); }
        set { SelectedImageProperty.SetValue(value); }
    }

    public Property<int> LineSelectedProperty
    {
        get { return _privateLineSelectedProperty; }
    }

    public int LineSelected
    {
        get { return LineSelectedProperty.GetValue(); }
        set { LineSelectedProperty.SetValue(value); }
    }

    public Property<Texture2D> SimpleMaterialImageProperty
    {
        get { return _privateSimpleMaterialImageProperty; }
    }

    public Texture2D SimpleMaterialImage
    {
        get { return SimpleMaterialImageProperty.GetValue(); }
        set { SimpleMaterialImageProperty.SetValue(value); }
    }

    public Property<Texture2D> UsualMaterialImageProperty
    {
        get { return _privateUsualMaterialImageProperty; }
    }

    public Texture2D UsualMaterialImage
    {
        get { return UsualMaterialImageProperty.GetValue(); }
        set { UsualMaterialImageProperty.SetValue(value); }
    }

    public Property<Texture2D> UnusualMaterialImageProperty
    {
        get { return _privateUnusualMaterialImageProperty; }
    }

    public Texture2D UnusualMaterialImage
    {
        get { return UnusualMaterialImageProperty.GetValue(); }
        set { UnusualMaterialImageProperty.SetValue(value); }
    }

    public Property<Texture2D> MagicMaterialImageProperty
    {
        get { return _privateMagicMaterialImageProperty; }
    }

    public Texture2D MagicMaterialImage
    {
        get { return MagicMaterialImageProperty.GetValue(); }
        set { MagicMaterialImageProperty.SetValue(value); }
    }

    public Property<Texture2D> LegendaryMaterialImageProperty
    {
        get { return _privateLegendaryMaterialImageProperty; }
    }

    public Texture2D LegendaryMaterialImage
    {
        get { return LegendaryMaterialImageProperty.GetValue(); }
        set { LegendaryMaterialImageProperty.SetValue(value); }
    }

    public Property<Texture2D> EpicMaterialImageProperty
    {
        get { return _privateEpicMaterialImageProperty; }
    }

    public Texture2D EpicMaterialImage
    {
        get { return EpicMaterialImageProperty.GetValue(); }
        set { EpicMaterialImageProperty.SetValue(value); }
    }

    public Property<bool> SimpleEnabledProperty
    {
        get { return _privateSimpleEnabledProperty; }
    }

    public bool SimpleEnabled
    {
        get { return SimpleEnabledProperty.GetValue(); }
        set { SimpleEnabledProperty.SetValue(value); }
    }

    public Property<bool> UsualEnabledProperty
    {
        get { return _privateUsualEnabledProperty; }
    }

    public bool UsualEnabled
    {
        get { return UsualEnabledProperty.GetValue(); }
        set { UsualEnabledProperty.SetValue(value); }
    }

    public Property<bool> UnusualEnabledProperty
    {
        get { return _privateUnusualEnabledProperty; }
    }

    public bool UnusualEnabled
    {
        get { return UnusualEnabledProperty.GetValue(); }
        set { UnusualEnabledProperty.SetValue(value); }
    }

    public Property<bool> MagicEnabledProperty
    {
        get { return _privateMagicEnabledProperty; }
    }

    public bool MagicEnabled
    {
        get { return MagicEnabledProperty.GetValue(); }
        set { MagicEnabledProperty.SetValue(value); }
    }

    public Property<bool> LegendaryEnabledProperty
    {
        get { return _privateLegendaryEnabledProperty; }
    }

    public bool LegendaryEnabled
    {
        get { return LegendaryEnabledProperty.GetValue(); }
        set { LegendaryEnabledProperty.SetValue(value); }
    }

    public Property<bool> EpicEnabledProperty
    {
        get { return _privateEpicEnabledProperty; }
    }

    public bool EpicEnabled
    {
        get { return EpicEnabledProperty.GetValue(); }
        set { EpicEnabledProperty.SetValue(value); }
    }

    public Property<string> SimpleCountProperty
    {
        get { return _privateSimpleCountProperty; }
    }

    public string SimpleCount
    {
        get { return SimpleCountProperty.GetValue(); }
        set { SimpleCountProperty.SetValue(value); }
    }

    public Property<string> UsualCountProperty
    {
        get { return _privateUsualCountProperty; }
    }

    public string UsualCount
    {
        get { return UsualCountProperty.GetValue(); }
        set { UsualCountProperty.SetValue(value); }
    }

    public Property<string> UnusualCountProperty
    {
        get { return _privateUnusualCountProperty; }
    }

    public string UnusualCount
    {
        get { return UnusualCountProperty.GetValue(); }
        set { UnusualCountProperty.SetValue(value); }
    }

    public Property<string> MagicCountProperty
    {
        get { return _privateMagicCountProperty; }
    }

    public string MagicCount
    {
        get { return MagicCountProperty.GetValue(); }
        set { MagicCountProperty.SetValue(value); }
    }

    public Property<string> LegendaryCountProperty
    {
        get { return _privateLegendaryCountProperty; }
    }

    public string LegendaryCount
    {
        get { return LegendaryCountProperty.GetValue(); }
        set { LegendaryCountProperty.SetValue(value); }
    }

    public Property<string> EpicCountProperty
    {
        get { return _privateEpicCountProperty; }
    }

    public string EpicCount
    {
        get { return EpicCountProperty.GetValue(); }
        set { EpicCountProperty.SetValue(value); }
    }

    /// <summary>
    /// Fixed preferred width of 768 with zero height.
    /// </summary>
    public override Point PreferableSize
    {
        get { return new Point(768, 0, 0); }
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        // The slot's current class both highlights its line and picks the background image index.
        LineSelected = (int) _selected[_slot].ClassType;

        SetImageFromResource(SelectedMaterialClassProperty, "materialClassBackground/material_background" + (int) _selected[_slot].ClassType);
        // The icon is looked up by the slot's material type in the game dictionary.
        SetImage(SelectedImageProperty, Core.Game.Dictionary.Materials[_selected[_slot].Type].Icon);

        Position = new Vector3(0, -439, 0);

        // The dialog and its parent are updated before the tiles are filled in.
        Update();
        Parent.Update();
        UpdateTiles();
    }

    /// <summary>
    /// The slot's material type must be a key in the user's materials, because the Dictionary
    /// indexer throws KeyNotFoundException for a missing key.
    /// </summary>
    private void UpdateTiles()
    {
        Dictionary<MaterialType, Data.MaterialData> applicable = Core.Game.User.Materials;
        // All counts are reset first, so classes the user does not own show x0.
        SimpleCount = "x" + 0;
        UsualCount = "x" + 0;
        UnusualCount = "x" + 0;
        MagicCount = "x" + 0;
        LegendaryCount = "x" + 0;
        EpicCount = "x" + 0;

        // Each class the user owns of this material type is checked separately against the other
        // slots' picks.
        foreach (var materialClass in applicable[_selected[_slot].Type].Classes)
        {
            int count = 0;

            foreach (var selectedMaterial in _selected)
            {
                // Counts other slots using the same type and this class. When this class is the
                // slot's own current class, nothing is counted, so its tile shows the full owned
                // number. Example: the slot holds class X, another slot holds iron Y, and the user
                // owns iron Y:2. Then count is 1 and the Y tile shows x1.
                if (selectedMaterial.Value.Type == _selected[_slot].Type && selectedMaterial.Value.ClassType == materialClass.Key && _selected[_slot].ClassType != materialClass.Key)
                {
                    count ++;
                }
            }

            // A class is disabled when every owned unit is already placed elsewhere, or when none
            // are owned. With iron Y:1 and one other slot on Y, the count reaches 1 and the tile
            // greys out with x0.
            if (count >= materialClass.Value || materialClass.Value == 0)
            {
                SetEnabledByClass(false, materialClass.Key, 0);
            }
            else
            {
                // Enabled tiles show owned minus used elsewhere.
                SetEnabledByClass(true, materialClass.Key, materialClass.Value - count);
            }
        }
    }

    /// <summary>
    /// Maps a class to its tile's flag, count text and icon. Unknown class values fall through the
    /// switch and change nothing.
    /// </summary>
    private void SetEnabledByClass(bool enabled, MaterialClassType classType, int count)
    {
        switch (classType)
        {
            case MaterialClassType.Simple:
                SimpleEnabled = enabled;
                SimpleCount = "x" + count;
                if (enabled)
                {
                    // Disabled tiles keep whatever icon they had, because the image is set only
                    // when enabled.
                    SetImage(SimpleMaterialImageProperty, Core.Game.Dictionary.Materials[_selected[_slot].Type].Icon);
                }
                break;
            case MaterialClassType.Usual:
                UsualEnabled = enabled;
                UsualCount = "x" + count;
                if (enabled)
                {
                    SetImage(UsualMaterialImageProperty, Core.Game.Dictionary.Materials[_selected[_slot].Type].Icon);
                }
                break;
            case MaterialClassType.Unusual:
                UnusualEnabled = enabled;
                UnusualCount = "x" + count;
                if (enabled)
                {
                    SetImage(UnusualMaterialImageProperty, Core.Game.Dictionary.Materials[_selected[_slot].Type].Icon);
                }
                break;
            case MaterialClassType.Magic:
                MagicEnabled = enabled;
                MagicCount = "x" + count;
                if (enabled)
                {
                    SetImage(MagicMaterialImageProperty, Core.Game.Dictionary.Materials[_selected[_slot].Type].Icon);
                }
                break;
            case MaterialClassType.Legendary:
                LegendaryEnabled = enabled;
                LegendaryCount = "x" + count;
                if (enabled)
                {
                    SetImage(LegendaryMaterialImageProperty, Core.Game.Dictionary.Materials[_selected[_slot].Type].Icon);
                }
                break;
            case MaterialClassType.Epic:
                EpicEnabled = enabled;
                EpicCount = "x" + count;
                if (enabled)
                {
                    SetImage(EpicMaterialImageProperty, Core.Game.Dictionary.Materials[_selected[_slot].Type].Icon);
                }
                break;
        }
    }

    /// <summary>
    /// Each class click follows the same steps: ignore it if the tile is disabled, highlight the
    /// line, set the background image, write the class into the shared slot entry, then notify the
    /// owner.
    /// </summary>
    public void SimpleClick()
    {
        if (SimpleEnabled)
        {
            LineSelected = 1;
            SetImageFromResource(SelectedMaterialClassProperty, "materialClassBackground/material_background" + 1);
            // This write changes the panel's dictionary directly, because _selected is the same
            // instance.
            _selected[_slot].ClassType = MaterialClassType.Simple;
            if (MaterialSelected != null)
            {
                MaterialSelected();
            }
        }
    }

    /// <summary>
    /// Notifies without changing the slot, so the owner just refreshes and closes the dialog.
    /// </summary>
    public void BackgroundClick()
    {
        if (MaterialSelected != null)
        {
            MaterialSelected();
        }
    }

    public void UsualClick()
    {
        if (UsualEnabled)
        {
            LineSelected = 2;
            SetImageFromResource(SelectedMaterialClassProperty, "materialClassBackground/material_background" + 2);
            _selected[_slot].ClassType = MaterialClassType.Usual;
            if (MaterialSelected != null)
            {
                MaterialSelected();
            }
        }
    }

    public void UnusualClick()
    {
        if (UnusualEnabled)
        {
            LineSelected = 3;
            SetImageFromResource(SelectedMaterialClassProperty, "materialClassBackground/material_background" + 3);
            _selected[_slot].ClassType = MaterialClassType.Unusual;
            if (MaterialSelected != null)
            {
                MaterialSelected();
            }
        }
    }

    public void MagicClick()
    {
        if (MagicEnabled)
        {
            LineSelected = 4;
            SetImageFromResource(SelectedMaterialClassProperty, "materialClassBackground/material_background" + 4);
            _selected[_slot].ClassType = MaterialClassType.Magic;
            if (MaterialSelected != null)
            {
                MaterialSelected();
            }
        }
    }

    /// <summary>
    /// The Epic tile uses line and background index 5.
    /// </summary>
    public void EpicClick()
    {
        if (EpicEnabled)
        {
            LineSelected = 5;
            SetImageFromResource(SelectedMaterialClassProperty, "materialClassBackground/material_background" + 5);
            _selected[_slot].ClassType = MaterialClassType.Epic;
            if (MaterialSelected != null)
            {
                MaterialSelected();
            }
        }
    }

    /// <summary>
    /// The Legendary tile uses line and background index 6.
    /// </summary>
    public void LegendaryClick()
    {
        if (LegendaryEnabled)
        {
            LineSelected = 6;
            SetImageFromResource(SelectedMaterialClassProperty, "materialClassBackground/material_background" + 6);
            _selected[_slot].ClassType = MaterialClassType.Legendary;
            if (MaterialSelected != null)
            {
                MaterialSelected();
            }
        }
    }

}
