/*
 * Builds a scrollable list of statistics for one resource of the current city. ShowStatistics
 * stores the resource type and calls FillResourcesStatistics, which clears the scroll and appends
 * four sections in a fixed order: totals, boosts and VIP, buildings, and army food consumption.
 * CreateControls creates the scroll and subscribes to two events, and Clean removes both
 * subscriptions. A city-resource event only raises a flag; the next ResourcesChanged event
 * rebuilds the list if the flag is set, so a rebuild needs both events. The switch helpers map the
 * selected resource to its boost type, VIP boost type, building type and building bonus type.
 */
using UnityEngine;
using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;

public class DetailTownResourcesStatistics : DynamicControl
{
    /// <summary>
    /// Holds every row of the panel. It is created in CreateControls, which must run before any
    /// fill method.
    /// </summary>
    protected Scroll _scroll;

    /// <summary>
    /// Uses the "EmptyControl" base and stretches in both directions, so the size comes from the
    /// parent rather than from a prefab.
    /// </summary>
    public DetailTownResourcesStatistics() : base("EmptyControl")
    {
        IsFlexibleHeight = IsFlexibleWidth = true;
    }
    
    public override void Clean()
    {
        // Unsubscribing before base cleanup stops the two handlers from setting the flag or
        // rebuilding a scroll that has already been cleaned.
        Core.Game.CityManager.ResourcesChanged -= ResourcesChanged;
        Core.Server.City.CityResourceChanged -= CityResourceChangedHandler;        
        base.Clean();
    }

    protected override void CreateControls()
    {
        _scroll = new Scroll();
        AddChild(_scroll);

        // Подписки
        Core.Game.CityManager.ResourcesChanged += ResourcesChanged;
        Core.Server.City.CityResourceChanged += CityResourceChangedHandler;        
    }
    
    /// <summary>
    /// Only records that a change happened. The rebuild waits for the next ResourcesChanged event.
    /// </summary>
    void CityResourceChangedHandler(Data.CityResourceEventData v)
    {
        _cytyResourceChanged = true;
    }
    
    void ResourcesChanged()
    {
        // The flag is cleared before the rebuild, so several manager events after one city event
        // give just one rebuild.
        if(_cytyResourceChanged)
        {
            _cytyResourceChanged = false;
            FillResourcesStatistics();
        }
    }

    /// <summary>
    /// _resourceType indexes CurrentCity.Resources in GetCaptionAndValuePair, and _type drives
    /// every other lookup. ShowStatistics always sets both to the same value.
    /// </summary>
    protected ResourceType _resourceType;
    private ResourceType _type;
    private bool _cytyResourceChanged;

    public void ShowStatistics(ResourceType type)
    {        
        _resourceType = type;
        _type = type;
        FillResourcesStatistics();                
    }
    
    /// <summary>
    /// The declaration order sets the row order of the totals section, because Enum.GetValues
    /// returns members in ascending value order.
    /// </summary>
    enum KeyValueCodes
    {
       gainWithUnitUse,
       gain,
       unit_use,
       value,
       capacity        
    }
    
    /// <summary>
    /// Each section appends to the scroll in turn, so the call order is the on-screen order. Update
    /// runs last, after all rows exist.
    /// </summary>
    void FillResourcesStatistics()
    {
        // Очистить
        _scroll.CleanChilds();
        
        // Рассчет общей статистики
        FillCommonProduction();
        
        // Рассчет от - бонусов и вип-статуса
        FillBoostAndVipProduction();

        // бонусы от зданий
        FillBuildingsProduction();

        // потребление единиц
        FillUnitsProduction();
        
        // обновить
        Update();
    }

    void FillCommonProduction()
    {
        // Промежуток начала
        _scroll.AddChild(new VBorderSpacingControl(1));

        // For food the section shows five rows: net gain, gross gain, army use, stock and
        // capacity. For any other resource the two army rows are skipped, leaving gross gain,
        // stock and capacity.
        foreach (KeyValueCodes keyValueCode in System.Enum.GetValues(typeof(KeyValueCodes)))
        {
            if((keyValueCode == KeyValueCodes.unit_use || keyValueCode == KeyValueCodes.gainWithUnitUse) && _type != ResourceType.Food)
                continue;
            
            KeyValuePair<string, string> itemData = GetCaptionAndValuePair(keyValueCode);
            
            // Each row is a plain item (surface 0), followed by a 5-unit spacer.
            _scroll.AddChild(new DetailTownStatisticsItem(0, itemData.Key, itemData.Value, string.Empty), -1);                               
            _scroll.AddChild(new VBorderSpacingControl(5));
        }
    }
    
    /// <summary>
    /// Looks up up to three boosts; the fiefdom boost is only looked up for food. When none of them
    /// exists and the user has no VIP data, or has VIP level Id 1, the whole section is left out.
    /// </summary>
    void FillBoostAndVipProduction()
    {
        // бонус скилл
        Data.BoostData feudalism = null;
        if(_type == ResourceType.Food)
            Core.Game.User.Boosts.TryGetValue(BoostType.FoodBonusFiefdom, out feudalism);
        
        // бонус ресурса       
        Data.BoostData resourceBonus;
        Core.Game.User.Boosts.TryGetValue(GetResourcesBoostType(), out resourceBonus);
        
        // бонус трактат
        Data.BoostData trateta;
        Core.Game.User.Boosts.TryGetValue(BoostType.TratetaProduction, out trateta);
        
        
        // если бонусов нет и нет вип-статуса, категорию не показывать
        if(feudalism == null && trateta == null && resourceBonus == null)
        {            
            // A VIP level Id of 1 counts the same as having no VIP.
            if(Core.Game.User.VipStatusData == null || Core.Game.User.VipStatusData.Id == 1)
                return;
        }
        
        // Тайтл
        _scroll.AddChild(CreateItem(1, Language.Stronghold_Statistics_AnyResourse_Screen.Bonuses, string.Empty), -1);                
        _scroll.AddChild(new VBorderSpacingControl(5));
        
        // вип бонус
        if(Core.Game.User.VipStatus == VipStatusType.Active && Core.Game.User.VipStatusData != null && Core.Game.User.VipStatusData.Id > 1)
        {
            // The VIP row needs an Active status and a level Id above 1. It shows a real
            // percentage, such as "+10%", and no checkbox.
            _scroll.AddChild(CreateItem(0, Language.Stronghold_Statistics_AnyResourse_Screen.VipStatus, "+" + GetVipStatusBonus() + "%", string.Empty, false), -1);                    
            _scroll.AddChild(new VBorderSpacingControl(5));
       }

        // Производство ресурса %
        if(resourceBonus != null)
        {
            // The caption is the item name looked up by the boost's BoostItemId. The value "1%" is
            // passed with isMark true, so the item hides the text and shows an enabled checkbox,
            // because "1%" is not "+0%".
            _scroll.AddChild(CreateItem(0, (string)Language.Items.Name[resourceBonus.BoostItemId], "1%", string.Empty, true), -1);                               
            _scroll.AddChild(new VBorderSpacingControl(5));
        }
        
        // Производство трактат %
        if(trateta != null)
        {
            _scroll.AddChild(CreateItem(0, (string)Language.Items.Name[trateta.BoostItemId], "1%", string.Empty, true), -1);                               
            _scroll.AddChild(new VBorderSpacingControl(5));
        }

        // Производство от скилла
        if(feudalism != null)
        {
            _scroll.AddChild(CreateItem(0, (string)Language.Items.Name[feudalism.BoostItemId], "1%", string.Empty, true), -1);                               
            _scroll.AddChild(new VBorderSpacingControl(5));
        }        
    }
    
    /// <summary>
    /// Scans the current VIP level's boosts for the key that GetResourcesVipBoostType picks. A
    /// BoostValue of 10 gives "10", so the row reads "+10%". If no key matches, it returns an empty
    /// string and the row reads "+%".
    /// </summary>
    string GetVipStatusBonus()
    {
        foreach (KeyValuePair<BoostType, VipLevelBoostData> item in Core.Game.Dictionary.VipLevels[Core.Game.User.VipStatusData.Id].Boosts)
        {
            if(item.Key == GetResourcesVipBoostType())
            {
                float value = item.Value.BoostValue;
                return value.ToString();                
            }                
        }
        
        return string.Empty;             
    }
    
    BoostType GetResourcesVipBoostType()
    {
        switch(_type)
        {
            case ResourceType.Food:
                return BoostType.VipProductionFoodPercent;
                
            case ResourceType.Timber:
                return BoostType.VipProductionWoodPercent;
                
            case ResourceType.Stone:
                return BoostType.VipProductionStonePercent;
                
            case ResourceType.Metal:
                return BoostType.VipProductionMetalPercent;
                
            case ResourceType.Silver:
                return BoostType.VipProductionSilverPercent;
        }
        
        // An unlisted resource returns the BoostType with value 0.
        return 0;
    }
    
    /// <summary>
    /// The DataHelper result only decides whether the section appears. The rows come from a
    /// separate filtered pass over CurrentCity.Buildings, so buildings without a bonus still get a
    /// row.
    /// </summary>
    void FillBuildingsProduction()
    {       
        // Здания по данным ресурса
        var buildings = DataHelper.GetBuildingsByType(GetResourcesBuildingType(), Core.Game.User.CurrentCityId);                                                 
        // Если пуст, не показывать
        if(buildings.Count == 0)
            return;
        
        // Сепаратор
        _scroll.AddChild(CreateItem(1, Language.Stronghold_Statistics_AnyResourse_Screen.Constructions, string.Empty), -1);        
        _scroll.AddChild(new VBorderSpacingControl(5));
 
        // Создать заголовок
        _scroll.AddChild(CreateItem(2, "[ffbd30]" + Language.Stronghold_Statistics_AnyResourse_Screen.Building + "[-]", "[ffbd30]" + Language.Stronghold_Statistics_AnyResourse_Screen.Production + "[-]", "[ffbd30]" + Language.Stronghold_Statistics_AnyResourse_Screen.Level + "[-]"), -1);
        _scroll.AddChild(new VBorderSpacingControl(5));
                                    
        // Здания
        // нужно отображать и здания без бонусов.
        foreach (KeyValuePair<int, Data.BuildingData> item in Core.Game.User.CurrentCity.Buildings)
        {                                                      
            // Checks the building type against GetResourcesBuildingType on every pass, so the
            // mapping must agree with the type used for the emptiness check above.
            DictionaryInfo.Building building = item.Value.Building;
            // если указанный тип не совпадает, дальше нет смысла идти
            if(building.Type != GetResourcesBuildingType())
                continue;
            
            // бонус буильдинга - производство в час
            float value = DataHelper.GetBuildingBonus(item.Value, GetBuildingBonusType());
            // Округлить
            value = Mathf.RoundToInt(value * 3600);
            
            // Building row (surface 2) with three columns: name, production and level. The
            // bracketed codes are colour and bold markup. A bonus of 0.25 becomes 0.25 × 3600 =
            // 900 and is shown as "900"; a bonus of 1.5 becomes 5400 and is shown as "5,400".
            _scroll.AddChild(
                CreateItem(2, 
                "[dca563]" + (string)Language.Buildings.Name[building.Id] + "[-]", 
                "[ffe49c][b]" + Helper.FormatNumberWithSeparator((int)value, 0, ",") + "[/b][-]",
                "[ffe49c][b]"+item.Value.Level+"[/b][-]", 
                false), -1);                                
            
            _scroll.AddChild(new VBorderSpacingControl(5));
        }       
    }
    
    /// <summary>
    /// Applies to food only and needs at least one unit in the current city. The header shows the
    /// city's UnitsGainHour total, grouped with spaces rather than commas.
    /// </summary>
    void FillUnitsProduction()
    {
        // записываем только по еде
        if(_type != ResourceType.Food)
            return;
               
        // если в городе нет юнитов, не отображать категорию, и fin.
        if(!DataHelper.HasAnyUnits(Core.Game.User.CurrentCityId))
            return;
        
        // Supplies the header total. It is fetched by _type through DataHelper and not from
        // CurrentCity.Resources.
        Data.CityResourceData resource = DataHelper.GetResource(_type);
        
        // Заголовок категории
        _scroll.AddChild(CreateItem(1, Language.Stronghold_Statistics_AnyResourse_Screen.FoodConsumption, Helper.FormatNumberWithSeparator(resource.UnitsGainHour, 0, " ")));        
        _scroll.AddChild(new VBorderSpacingControl(5));
 
        // Перечень колонок
        _scroll.AddChild(CreateItem(2, "[ffbd30]" + Language.Stronghold_Statistics_AnyResourse_Screen.TypeOfWarriors + "[-]", "[ffbd30]" + Language.Stronghold_Statistics_AnyResourse_Screen.Consumption + "[-]", "[ffbd30]" + Language.Stronghold_Statistics_AnyResourse_Screen.Number + "[-]"), -1);        
        // Column header for the per-unit rows that follow.
        _scroll.AddChild(new VBorderSpacingControl(5));
        
        // юниты
        foreach (KeyValuePair<UnitId, DictionaryInfo.Unit> item in Core.Game.Dictionary.Units)
        {
            // Walks every unit in the dictionary and keeps only those the city has in a count
            // above zero. Upkeep × count × 3600 is rounded: 20 units at upkeep 0.01 give 720,
            // shown in red as "-720".
            Data.UnitData unit = DataHelper.GetUnitById(item.Value.Id, Core.Game.User.CurrentCityId);                      

            if(unit != null && unit.Count > 0)
            {                                              
                int hour = Mathf.RoundToInt(unit.Count * unit.Unit.Upkeep * 3600);
                               
                _scroll.AddChild(
                    CreateItem(2, "[dca563]" + unit.Unit.Name + "[-]",
                        "[b][ff0000]-" + Helper.FormatNumberWithSeparator(hour, 0, " ") + "[-][/b]",                        
                        "[ffe49c][b]" + Helper.FormatNumberWithSeparator(unit.Count, 0, " ") + "[/b][-]",
                        false
                ), -1);
                _scroll.AddChild(new VBorderSpacingControl(5));
            }                        
        }

    }
    
    /// <summary>
    /// Returns the localized label for the selected resource, or an empty string for any other
    /// type.
    /// </summary>
    string GetResourcesBoostLabel()
    {
        switch(_type)
        {
            case ResourceType.Food:
                return Language.Stronghold_Statistics_AnyResourse_Screen.IncreaseOfFoodProduction;
                
            case ResourceType.Timber:
                return Language.Stronghold_Statistics_AnyResourse_Screen.IncreaseOfWoodProduction;
                
            case ResourceType.Stone:
                return Language.Stronghold_Statistics_AnyResourse_Screen.IncreaseOfStoneProduction;
                
            case ResourceType.Metal:
                return Language.Stronghold_Statistics_AnyResourse_Screen.IncreaseOfMetalProduction;
                
            case ResourceType.Silver: 
                return Language.Stronghold_Statistics_AnyResourse_Screen.IncreaseOfSilverProduction;
        }
        
        return string.Empty;
    }
    
    /// <summary>
    /// Picks the key for the resource production boost used in FillBoostAndVipProduction. An
    /// unlisted type returns BoostType 0.
    /// </summary>
    BoostType GetResourcesBoostType()
    {
        switch(_type)
        {
            case ResourceType.Food:
                return BoostType.FoodProduction;
                            
            case ResourceType.Timber:
                return BoostType.WoodProduction;
                
            case ResourceType.Stone:
                return BoostType.StoneProduction;
                
            case ResourceType.Metal:
                 return BoostType.MetalProduction;
                
            case ResourceType.Silver:
                return BoostType.SilverProduction;                
        }
        
        return 0;
    }
    
    /// <summary>
    /// Gives the bonus kind passed to DataHelper.GetBuildingBonus; any other type gives Unknown.
    /// </summary>
    DictionaryInfo.BuildingBonusType GetBuildingBonusType()
    {
        switch(_type)
        {
            case ResourceType.Food:
                return DictionaryInfo.BuildingBonusType.FoodProductionHour;
                            
            case ResourceType.Timber:
                return DictionaryInfo.BuildingBonusType.WoodProductionHour;
                
            case ResourceType.Stone:
                return DictionaryInfo.BuildingBonusType.StoneProductionHour;
                
            case ResourceType.Metal:
                 return DictionaryInfo.BuildingBonusType.MetalProductionHour;
                
            case ResourceType.Silver:
                return DictionaryInfo.BuildingBonusType.SilverProductionHour;                
        }
        
        return DictionaryInfo.BuildingBonusType.Unknown;
    }
    
    // тип здания
    DictionaryInfo.BuildingType GetResourcesBuildingType()
    {
        // Silver maps to the Manor building type. Any unlisted resource gives Undefined.
        switch(_type)
        {
            case ResourceType.Food:
                return DictionaryInfo.BuildingType.Food;
                            
            case ResourceType.Timber:
                return DictionaryInfo.BuildingType.Wood;
                
            case ResourceType.Stone:
                return DictionaryInfo.BuildingType.Stone;
                
            case ResourceType.Silver:
                return DictionaryInfo.BuildingType.Manor;                           
                
            case ResourceType.Metal:
                 return DictionaryInfo.BuildingType.Metal;                                
        }
        
        return DictionaryInfo.BuildingType.Undefined;
    }
    
    /// <summary>
    /// A thin wrapper over the item constructor. The level defaults to empty and isMark to false.
    /// </summary>
    DetailTownStatisticsItem CreateItem(int type, string caption, string value, string level = "", bool isMark = false)
    {
        return new DetailTownStatisticsItem(type, caption, value, level, isMark);
    }
    
    /// <summary>
    /// Reads CurrentCity.Resources by _resourceType. Worked example: GainHour -200 and
    /// UnitsGainHour 500 give a net row of "-200" in red, a gross row of 300 (-200 + 500), and a
    /// consumption row of "-500" in red.
    /// </summary>
    KeyValuePair<string, string> GetCaptionAndValuePair(KeyValueCodes keyValueCode)
    {
        string value = string.Empty;
        string caption = string.Empty;
        
        switch(keyValueCode)
        {
            case KeyValueCodes.gainWithUnitUse:
                int gain = Core.Game.User.CurrentCity.Resources[_resourceType].GainHour;
                caption = Language.Stronghold_Statistics_AnyResourse_Screen.ProductionPerHourIncludingConsumption;
                value = Helper.FormatNumberWithSeparator(gain, 0, ",");
                if(gain < 0)
                    value = "[ff0000]" + value + "[-]";
                break;
                
            case KeyValueCodes.gain:
                caption = Language.Stronghold_Statistics_AnyResourse_Screen.ProductionPerHour;
                // Adds the army consumption back onto GainHour, so this row shows production
                // before upkeep.
                value = Helper.FormatNumberWithSeparator(Core.Game.User.CurrentCity.Resources[_resourceType].GainHour + Core.Game.User.CurrentCity.Resources[_resourceType].UnitsGainHour, 0, ",");                
                break;

            case KeyValueCodes.value:
                caption = Language.Stronghold_Statistics_AnyResourse_Screen.InStock;
                value = Helper.FormatNumberWithSeparator(Core.Game.User.CurrentCity.Resources[_resourceType].Value, 0, ",");
                break;

            case KeyValueCodes.capacity:
                caption = Language.Stronghold_Statistics_AnyResourse_Screen.Capacity;
                value = Helper.FormatNumberWithSeparator(Core.Game.User.CurrentCity.Resources[_resourceType].Capacity, 0, ",");
                break;
                
            case KeyValueCodes.unit_use:
                caption = Language.Stronghold_Statistics_AnyResourse_Screen.ConsumptionOfFoodByArmy;
                value = "[ff0000]-" + Helper.FormatNumberWithSeparator(Core.Game.User.CurrentCity.Resources[_resourceType].UnitsGainHour, 0, ",") + "[-]";
                break;
        }

        // Key is the caption and Value the formatted text. A code with no case returns two empty
        // strings.
        return new KeyValuePair<string, string>(caption, value);
    }
}
