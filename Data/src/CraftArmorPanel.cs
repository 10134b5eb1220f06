/*
 * Sets up the forge panel for crafting one armor piece, which it reads from the panel's Data along
 * with a progress flag. It fills four material slots with the best-quality materials the user owns
 * and totals the owned counts per quality class. It pushes both results to the select and bottom
 * blocks. The panel subscribes to craft manager events, so it recomputes the slots when materials
 * change or a craft leaves the queue, and it shows a progress layer while a craft of this armor is
 * queued. Clicking a slot opens a SelectMaterialDialog that edits _selectedMaterials in place.
 * Back closes that dialog or, with none open, leaves the panel.
 */
using Braredex.Vikings.Server.API.Dictionary;
using System.Collections.Generic;
using Data;
using DictionaryInfo;
using EZData;
using UnityEngine;

public class CraftArmorPanel : CaptionPanel
{
    /// <summary>
    /// Armor being crafted, taken from Data in CreateControls. Every price and queue comparison
    /// below uses it.
    /// </summary>
    private Armor _armor;
    private bool _showProgress;
    /// <summary>
    /// Current pick for each slot. It is rebuilt from scratch by SelectMaxMaterials, and
    /// SelectMaterialDialog edits it in place through the same reference.
    /// </summary>
    private readonly Dictionary<MaterialSlot, CraftSelectedMaterial> _selectedMaterials = new Dictionary<MaterialSlot, CraftSelectedMaterial>();
    /// <summary>
    /// Owned count per quality class, summed over all material types the armor's price lists.
    /// UpdateItem rebuilds it.
    /// </summary>
    private readonly Dictionary<MaterialClassType, int> _enabledMaterials = new Dictionary<MaterialClassType, int>();

    private CraftArmorSelectMaterialBlock _armorSelect;
    private CraftArmorBottomBlock _armorBottom;
    private BackgroundControl _background;

    /// <summary>
    /// Open material dialog, or null when none is shown. BackClickEvent uses this to choose between
    /// closing the dialog and leaving the panel.
    /// </summary>
    private SelectMaterialDialog _selectMaterial;

    /// <summary>
    /// Overlay for a queued craft of this armor. It is null when nothing matching is queued, and at
    /// most one exists.
    /// </summary>
    private CraftProgressLayer _progressLayer;

    /// <summary>
    /// The blocks must exist before the two UpdatePercentage calls, and both dictionaries must be
    /// filled before the blocks read them.
    /// </summary>
    protected override void CreateControls()
    {
        base.CreateControls();
        _armor = Data.Get<Armor>("armor");
        _showProgress = Data.Get<bool>("showProgress");

        Caption = Language.BuildingInfo.Building + ": " + Language.Buildings.Name[9];

        AddBlocks();
        SelectMaxMaterials();
        UpdateItem();

        _armorSelect.UpdatePercentage(_selectedMaterials, _enabledMaterials);
        _armorBottom.UpdatePercentage(_selectedMaterials);

        // Each subscription here is undone in Clean. Without that, the craft manager would keep
        // calling into a closed panel.
        Core.Game.CraftManager.CraftChanged += CraftChageHandler;
        Core.Game.CraftManager.MaterialChanged += CraftManagerOnMaterialChanged;
        Core.Game.CraftManager.ArmorChanged += ArmorChangedHandler;

        _armorSelect.ClickEvent += ClickEvent;
        CaptionControl.BackClickEvent += BackClickEvent;

        // Replays every craft already queued as an Add. This makes the progress layer appear when
        // the panel opens while this armor is being made.
        CheckCraft();
    }

    /// <summary>
    /// Reacts only to updates for this armor's id. Other ids and other update types are ignored.
    /// </summary>
    private void ArmorChangedHandler(UpdateTypes type, ArmorData data)
    {
        switch (type)
        {
            case UpdateTypes.Update:
                if (_armor.Id != data.Id)
                {
                    return;
                }
                _armorSelect.SetResult(data);
                _showProgress = true;
                break;
        }
    }

    /// <summary>
    /// Any change to owned materials discards manual slot choices and recomputes the best picks and
    /// class totals.
    /// </summary>
    private void CraftManagerOnMaterialChanged()
    {
        SelectMaxMaterials();
        UpdateItem();

        _armorSelect.UpdatePercentage(_selectedMaterials, _enabledMaterials);
        _armorBottom.UpdatePercentage(_selectedMaterials);
    }

    private void CheckCraft()
    {
        foreach (var pair in Core.Game.User.CraftQueue)
        {
            CraftChageHandler(UpdateTypes.Add, pair.Key);
        }
    }

    private void BackClickEvent()
    {
        // Clears the caption's back flag before acting on it.
        CaptionControl.BackWasClicked = false;
        // With no dialog open, back leaves the panel and drops both caption handlers. Otherwise it
        // only tears down the dialog and restores the forge caption.
        if (_selectMaterial == null)
        {
            CaptionControl.BackClickEvent -= BackClickEvent;
            CaptionControl.CloseClickEvent -= BackClickEvent;
            SoundManager.Instance.PlaySoundByName("window_close");
            PanelManager.Back();
        }
        else
        {
            _selectMaterial.MaterialSelected -= MaterialSelected;
            _background.RemoveChild(_selectMaterial);
            _selectMaterial.Clean();
            _selectMaterial = null;

            Caption = Language.BuildingInfo.Building + ": " + Language.Buildings.Name[9];
        }
    }

    /// <summary>
    /// A second click while the dialog is open is ignored, so only one dialog exists at a time. The
    /// dialog receives the shared dictionary, not a copy.
    /// </summary>
    private void ClickEvent(MaterialSlot slot, Dictionary<MaterialSlot, CraftSelectedMaterial> selected)
    {
        if (_selectMaterial != null)
        {
            return;
        }

        _selectMaterial = new SelectMaterialDialog(slot, selected);
        _selectMaterial.MaterialSelected += MaterialSelected;

        Caption = Language.Forge_Dialog.ChoiceOfMaterialType;

        _background.AddChild(_selectMaterial);
    }

    /// <summary>
    /// The dialog has already written the new class into the shared dictionary, so this only
    /// refreshes the blocks and then closes the dialog through the back path.
    /// </summary>
    private void MaterialSelected()
    {
        _armorSelect.UpdatePercentage(_selectedMaterials, _enabledMaterials);
        _armorBottom.UpdatePercentage(_selectedMaterials);
        BackClickEvent();
    }

    /// <summary>
    /// CaptionControl may be null here, so its handlers are removed only when it exists.
    /// </summary>
    public override void Clean()
    {
        if (CaptionControl != null)
        {
            CaptionControl.BackClickEvent -= BackClickEvent;
            CaptionControl.CloseClickEvent -= BackClickEvent;
        }

        Core.Game.CraftManager.MaterialChanged -= CraftManagerOnMaterialChanged;
        Core.Game.CraftManager.CraftChanged -= CraftChageHandler;
        Core.Game.CraftManager.ArmorChanged -= ArmorChangedHandler;

        _armorSelect.ClickEvent -= ClickEvent;
        if (_selectMaterial != null)
        {
            _selectMaterial.MaterialSelected -= MaterialSelected;
        }
        RemoveProgress();
        base.Clean();
    }

    /// <summary>
    /// The key indexes Core.Game.User.CraftQueue. An Add for a different armor still clears the
    /// shown result, because AddProgress returns early but ClearResult runs anyway.
    /// </summary>
    private void CraftChageHandler(UpdateTypes type, int key)
    {
        switch (type)
        {
            case UpdateTypes.Add:
                AddProgress(key);
                _armorSelect.ClearResult();
                break;
            case UpdateTypes.Update:
                break;
            // When a craft leaves the queue, the overlay goes away and slots and totals are
            // recomputed.
            case UpdateTypes.Remove:
                RemoveProgress();
                SelectMaxMaterials();
                UpdateItem();

                _armorSelect.UpdatePercentage(_selectedMaterials, _enabledMaterials);
                _armorBottom.UpdatePercentage(_selectedMaterials);
                break;
        }
    }

    private void AddProgress(int key)
    {
        // Skips when an overlay already exists or when the queued craft is for another armor.
        if (_progressLayer != null || Core.Game.User.CraftQueue[key].Id != _armor.Id)
        {
            return;
        }
        _progressLayer = new CraftProgressLayer(Core.Game.User.CraftQueue[key], PreferableSize);
        _background.AddChild(_progressLayer);
        Update();
    }

    private void RemoveProgress()
    {
        if (_progressLayer == null)
        {
            return;
        }

        _background.RemoveChild(_progressLayer);
        _progressLayer.Clean();
        _progressLayer = null;
    }

    /// <summary>
    /// Fills slots in price order, one slot per required unit. With two iron units required, the
    /// loop asks GetMaxQualityMaterial twice, and the second call already sees the first pick in
    /// _selectedMaterials.
    /// </summary>
    private void SelectMaxMaterials()
    {
        _selectedMaterials.Clear();
        Dictionary<MaterialType, MaterialSimplePrice> prices =  _armor.MaterialSimplePrices;
        Dictionary<MaterialType, MaterialData> materials = Core.Game.User.Materials;

        foreach (var pair in prices)
        {
            if (materials.ContainsKey(pair.Value.MaterialType))
            {
                // If the user owns the type but every class is used up, the unit gets an Undefined
                // slot that is enabled but marked not present.
                for (int i = 0; i < pair.Value.Value; i ++)
                {
                    var classType = GetMaxQualityMaterial(materials[pair.Value.MaterialType]);
                    if (classType != MaterialClassType.Undefined)
                    {
                        AddSelectedMaterial(pair.Value.MaterialType, classType, 1, true, true);
                    }
                    else
                    {
                        AddSelectedMaterial(pair.Value.MaterialType, MaterialClassType.Undefined, 0, true, false);
                    }
                }
            }
            else
            {
                // Types the user does not own at all also take enabled, not-present slots, one per
                // required unit.
                for (int i = 0; i < pair.Value.Value; i ++)
                {
                    AddSelectedMaterial(pair.Value.MaterialType, MaterialClassType.Undefined, 0, true, false);
                }
            }
        }

        // Pads the rest of the four slots with Undefined entries that are disabled but present. A
        // price needing one unit yields three padding slots.
        if (_selectedMaterials.Count < 4)
        {
            for (int i = _selectedMaterials.Count; i < 4; i ++)
            {
                AddSelectedMaterial(MaterialType.Undefined, MaterialClassType.Undefined, 0, false, true);
            }
        }
    }

    /// <summary>
    /// Takes the first free slot in order One, Two, There, Four. A fifth call adds nothing.
    /// </summary>
    private void AddSelectedMaterial(MaterialType type, MaterialClassType classType, int count, bool enabled, bool present)
    {
        if (!_selectedMaterials.ContainsKey(MaterialSlot.One))
        {
            _selectedMaterials.Add(MaterialSlot.One, new CraftSelectedMaterial(type, classType, count, enabled, present));
        }
        else if (!_selectedMaterials.ContainsKey(MaterialSlot.Two))
        {
            _selectedMaterials.Add(MaterialSlot.Two, new CraftSelectedMaterial(type, classType, count, enabled, present));
        }
        else if (!_selectedMaterials.ContainsKey(MaterialSlot.There))
        {
            _selectedMaterials.Add(MaterialSlot.There, new CraftSelectedMaterial(type, classType, count, enabled, present));
        }
        else if (!_selectedMaterials.ContainsKey(MaterialSlot.Four))
        {
            _selectedMaterials.Add(MaterialSlot.Four, new CraftSelectedMaterial(type, classType, count, enabled, present));
        }
    }

    /// <summary>
    /// Returns the highest class, by enum comparison, whose owned count is greater than the number
    /// of slots already holding this type and class. Example: if iron has classes A:1 and B:1 with
    /// B higher, the first call returns B. The second sees B used once and returns A. The third
    /// returns Undefined.
    /// </summary>
    private MaterialClassType GetMaxQualityMaterial(MaterialData data)
    {
        var selectedClass = MaterialClassType.Undefined;
        foreach (KeyValuePair<MaterialClassType,int> pair in data.Classes)
        {
            int currentIndex = 0;

            foreach (var selectedMaterial in _selectedMaterials)
            {
                if (selectedMaterial.Value.ClassType == pair.Key && selectedMaterial.Value.Type == data.Type)
                {
                    currentIndex ++;
                }
            }

            if (pair.Key > selectedClass && currentIndex < pair.Value)
            {
                selectedClass = pair.Key;
            }

        }
        return selectedClass;
    }

    /// <summary>
    /// Example: iron with Simple:3 and leather with Simple:2 give Simple = 5. Since prices are
    /// keyed by type, each owned type is counted once.
    /// </summary>
    private void UpdateItem()
    {
        _enabledMaterials.Clear();

        Dictionary<MaterialType, MaterialSimplePrice> prices =  _armor.MaterialSimplePrices;
        Dictionary<MaterialType, MaterialData> materials = Core.Game.User.Materials;

        foreach (KeyValuePair<MaterialType, MaterialSimplePrice> price in prices)
        {
            if (materials.ContainsKey(price.Value.MaterialType))
            {
                foreach (KeyValuePair<MaterialClassType, int> materialClass in materials[price.Value.MaterialType].Classes)
                {
                    if (!_enabledMaterials.ContainsKey(materialClass.Key))
                    {
                        _enabledMaterials.Add(materialClass.Key, materialClass.Value);
                    }
                    else
                    {
                        _enabledMaterials[materialClass.Key] = _enabledMaterials[materialClass.Key] + materialClass.Value;
                    }
                }
            }
        }
    }

    /// <summary>
    /// The background is created first because both blocks and any later dialog or progress layer
    /// are added under it.
    /// </summary>
    private void AddBlocks()
    {
        _background = AddChild<BackgroundControl>();

        _armorSelect = new CraftArmorSelectMaterialBlock(_armor);
        _armorBottom = new CraftArmorBottomBlock(_armor);

        _background.AddChild(_armorSelect);
        _background.AddChild(_armorBottom);

        Update();
    }
}
