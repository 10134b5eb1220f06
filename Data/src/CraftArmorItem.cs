/*
 * Builds one entry of the armor craft list. From the armor's material prices and the user's
 * material stock, it fills one slot per required unit with the highest class still spare, and
 * records whether every slot could be filled. The detail view (InformationBlock) is built only in
 * Create and dropped in Remove. That view is given the slot controls and counters kept here.
 * UpdateItem rebuilds the slots and, if a view is showing, recreates it.
 */
using Braredex.Vikings.Server.API.Dictionary;
using System.Collections.Generic;
using UnityEngine;

public class CraftArmorItem : DynamicControl
{
    private InformationBlock _informationBlock;
    /// <summary>
    /// Starts at the armor's minimum hero level; CraftItemsBlock compares it with the hero's level
    /// and sorts the list by it.
    /// </summary>
    public int Level;

    private readonly DictionaryInfo.Armor _armor;

    /// <summary>
    /// Set to false as soon as any slot cannot be filled; reset to true at the start of each
    /// UpdateItem.
    /// </summary>
    public bool AllMaterialsEnabled = true;

    /// <summary>
    /// Number of slots added in the current UpdateItem pass; also serves as the key of the next
    /// slot in _craftArmorItem.
    /// </summary>
    private int _materialsCount;

    /// <summary>
    /// Filled slots counted per material class; e.g. two slots filled from the same class give that
    /// key the value 2.
    /// </summary>
    private readonly Dictionary<MaterialClassType, int> _enabledMaterials = new Dictionary<MaterialClassType, int>();

    /// <summary>
    /// Slot controls keyed by slot index 0, 1, 2 and so on, in the order UpdateItem adds them.
    /// </summary>
    private readonly Dictionary<int, CraftArmorItemMaterial> _craftArmorItem = new Dictionary<int, CraftArmorItemMaterial>();

    public CraftArmorItem(DictionaryInfo.Armor armor) : base(null)
    {
        _armor = armor;
        Level = _armor.MinHeroLevel;

        UpdateItem();
    }

    public override Point PreferableSize
    {
        get
        { 
            // Height grows by 40 per price entry and 40 per slot; e.g. 2 price entries needing 3
            // and 1 units give 311 + 80 + 160 + 10 = 561.
            return new Point(738, 311 + _armor.MaterialSimplePrices.Count * 40 + _materialsCount * 40 + 10); //tile size
        }
    }

    public void Create()
    {
        if (_informationBlock != null)
            return;

        // The block is handed these same dictionary objects, plus copies of the flag and the count
        // as they are at this moment.
        _informationBlock = new InformationBlock(_armor, AllMaterialsEnabled, _enabledMaterials, _craftArmorItem, _materialsCount);
        AddChild(_informationBlock);

        Update();
    }

    public void Remove()
    {
        if (_informationBlock == null)
            return;

        _informationBlock.Clean();
        _informationBlock = null;

        Update();
    }

    public void UpdateItem()
    {
        // The dictionary is cleared right after this, so AddMaterial builds new slot controls for
        // every slot in this pass.
        foreach (var material in _craftArmorItem)
            material.Value.Clean();

        _materialsCount = 0;

        AllMaterialsEnabled = true;

        _enabledMaterials.Clear();
        _craftArmorItem.Clear();

        var priceList = _armor.MaterialSimplePrices;
        var userMaterials = Core.Game.User.Materials;

        // Each price adds Value slots. A slot is added disabled when the user holds none of that
        // type, or when every class of it is already taken by earlier slots.
        foreach (var price in priceList)
        {
            if (userMaterials.ContainsKey(price.Value.MaterialType))
            {
                for (var i = 0; i < price.Value.Value; i++)
                {
                    // Recomputed per unit because slots added earlier in this pass count against
                    // the user's stock.
                    var materialClass = GetMaxQualityMaterial(userMaterials[price.Value.MaterialType]);

                    if (materialClass != MaterialClassType.Undefined)
                    {
                        AddMaterial(true, price.Value.MaterialType, Core.Game.Dictionary.Materials[price.Value.MaterialType].Icon, materialClass);
                        if (!_enabledMaterials.ContainsKey(materialClass))
                            _enabledMaterials.Add(materialClass, 1);
                        else
                            _enabledMaterials[materialClass] = _enabledMaterials[materialClass] + 1;
                    }
                    else
                        AddMaterial(false, price.Value.MaterialType, Core.Game.Dictionary.Materials[price.Value.MaterialType].Icon, MaterialClassType.Undefined);
                }
            }
            else
            {
                for (var i = 0; i < price.Value.Value; i++)
                    AddMaterial(false, price.Value.MaterialType, Core.Game.Dictionary.Materials[price.Value.MaterialType].Icon, MaterialClassType.Undefined);
            }
        }

        // Recreated because the detail view copies _materialsCount and AllMaterialsEnabled only
        // when it is constructed.
        if (_informationBlock != null)
        {
            Remove();
            Create();
        }
    }

    private void AddMaterial(bool enabled, MaterialType type, string icon, MaterialClassType classType)
    {
        // Reuses an existing control at this index by updating it in place; otherwise a new one is
        // created.
        if (_craftArmorItem.ContainsKey(_materialsCount))
            _craftArmorItem[_materialsCount].UpdateMaterial(Language.Materials.Name[(int)type], enabled, icon, type, classType);
        else
        {
            var material = new CraftArmorItemMaterial(Language.Materials.Name[(int)type], enabled, icon, type, classType);
            _craftArmorItem.Add(_materialsCount, material);
        }

        if (!enabled)
            AllMaterialsEnabled = false;

        _materialsCount++;
    }

    /// <summary>
    /// Returns the largest class value of data's type whose held amount exceeds the slots already
    /// given that class, or Undefined. E.g. holding 1 of a higher class and 2 of a lower one: slot
    /// one gets the higher class, slots two and three the lower, and slot four gets Undefined.
    /// </summary>
    private MaterialClassType GetMaxQualityMaterial(Data.MaterialData data)
    {
        var result = MaterialClassType.Undefined;

        foreach (var kvp in data.Classes)
        {
            var _amount = 0;
            foreach (var material in _craftArmorItem)
            {
                if (material.Value.ClassType == kvp.Key && material.Value.Type == data.Type)
                    _amount++;
            }

            if (kvp.Key > result && _amount < kvp.Value)
                result = kvp.Key;
        }

        return result;
    }
}
