/*
 * A barrack panel block that shows one unit's characteristics through EZData `Property<T>` fields,
 * which the prefab presumably binds to. CreateControls reads "unitId" from Data and looks the unit
 * up in the game dictionary. It then fills in the localized labels and the type icon name, and
 * adds one BarrackUnitCharacteristicsItem row per pair of strength and weakness types taken from
 * the attack priorities. UnitsUpdated reads the same id again and turns the unit's base stats into
 * display strings. Each stat is scaled by a percentage sum of boost, dignity, research, hero and
 * armor bonuses. Both methods stop early when the id is 0, and the static helpers pick the bonus
 * source for each unit type.
 */
using System;
using System.Collections.Generic;
using EZData;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class BarrackCharacteristicsBlock : BaseBlock
{
    #region Properties

    /// <summary>
    /// Every field in this region follows one pattern: a private readonly `Property&lt;T&gt;`
    /// created once, a getter that exposes that same object, and a plain accessor that forwards to
    /// GetValue and SetValue. Because the property object is created once and never replaced,
    /// anything holding a reference to it keeps seeing later values.
    /// </summary>
    private readonly Property<string> _privateUnitTypeTitleProperty = new Property<string>();

    /// <summary>
    /// Returns the property object itself rather than its value, so it can be held and read later;
    /// the plain UnitTypeTitle accessor below goes through this getter.
    /// </summary>
    public Property<string> UnitTypeTitleProperty
    {
        get
        {
            return _privateUnitTypeTitleProperty;
        }
    }

    public string UnitTypeTitle
    {
        get
        {
            return UnitTypeTitleProperty.GetValue();
        }
        set
        {
            UnitTypeTitleProperty.SetValue(value);
        }
    }

    /// <summary>
    /// Receives the localized name of the unit's type, which CreateControls looks up by the numeric
    /// value of the unit's type.
    /// </summary>
    private readonly Property<string> _privateUnitTypeTextProperty = new Property<string>();

    public Property<string> UnitTypeTextProperty
    {
        get
        {
            return _privateUnitTypeTextProperty;
        }
    }

    public string UnitTypeText
    {
        get
        {
            return UnitTypeTextProperty.GetValue();
        }
        set
        {
            UnitTypeTextProperty.SetValue(value);
        }
    }

    /// <summary>
    /// Holds the "strong against" label with a colon appended in CreateControls; the actual
    /// strength types are shown by the child rows, not by this string.
    /// </summary>
    private readonly Property<string> _privateStrengthsProperty = new Property<string>();

    public Property<string> StrengthsProperty
    {
        get
        {
            return _privateStrengthsProperty;
        }
    }

    public string Strengths
    {
        get
        {
            return StrengthsProperty.GetValue();
        }
        set
        {
            StrengthsProperty.SetValue(value);
        }
    }

    /// <summary>
    /// Holds a plain name string rather than a texture; CreateControls chooses it by unit type and
    /// leaves it unchanged for any type its switch does not list.
    /// </summary>
    private readonly Property<string> _privateUnitTypeIconProperty = new Property<string>();

    public Property<string> UnitTypeIconProperty
    {
        get
        {
            return _privateUnitTypeIconProperty;
        }
    }

    public string UnitTypeIcon
    {
        get
        {
            return UnitTypeIconProperty.GetValue();
        }
        set
        {
            UnitTypeIconProperty.SetValue(value);
        }
    }

    /// <summary>
    /// Holds the "weak against" label with a colon appended, set in the same way as Strengths.
    /// </summary>
    private readonly Property<string> _privateWeaknessesProperty = new Property<string>();

    public Property<string> WeaknessesProperty
    {
        get
        {
            return _privateWeaknessesProperty;
        }
    }

    public string Weaknesses
    {
        get
        {
            return WeaknessesProperty.GetValue();
        }
        set
        {
            WeaknessesProperty.SetValue(value);
        }
    }

    private readonly Property<string> _privateCharacteristicsTextProperty = new Property<string>();

    public Property<string> CharacteristicsTextProperty
    {
        get
        {
            return _privateCharacteristicsTextProperty;
        }
    }

    public string CharacteristicsText
    {
        get
        {
            return CharacteristicsTextProperty.GetValue();
        }
        set
        {
            CharacteristicsTextProperty.SetValue(value);
        }
    }

    private readonly Property<Texture2D> _privateAttackIconProperty = new Property<Texture2D>();

    public Property<Texture2D> AttackIconProperty
    {
        get
        {
            return _privateAttackIconProperty;
        }
    }

    public Texture2D AttackIcon
    {
        get
        {
            return AttackIconProperty.GetValue();
        }
        set
        {
            AttackIconProperty.SetValue(value);
        }
    }

    private readonly Property<string> _privateAttackTextProperty = new Property<string>();

    public Property<string> AttackTextProperty
    {
        get
        {
            return _privateAttackTextProperty;
        }
    }

    public string AttackText
    {
        get
        {
            return AttackTextProperty.GetValue();
        }
        set
        {
            AttackTextProperty.SetValue(value);
        }
    }

    /// <summary>
    /// Receives either the plain base attack or the "total (base + bonus)" string built by
    /// GetCharacteristicValue, depending on whether the summed attack bonus is above zero.
    /// </summary>
    private readonly Property<string> _privateAttackValueProperty = new Property<string>();

    public Property<string> AttackValueProperty
    {
        get
        {
            return _privateAttackValueProperty;
        }
    }

    public string AttackValue
    {
        get
        {
            return AttackValueProperty.GetValue();
        }
        set
        {
            AttackValueProperty.SetValue(value);
        }
    }

    private readonly Property<Texture2D> _privateHPIconProperty = new Property<Texture2D>();

    public Property<Texture2D> HPIconProperty
    {
        get
        {
            return _privateHPIconProperty;
        }
    }

    public Texture2D HPIcon
    {
        get
        {
            return HPIconProperty.GetValue();
        }
        set
        {
            HPIconProperty.SetValue(value);
        }
    }

    private readonly Property<string> _privateHPTextProperty = new Property<string>();

    public Property<string> HPTextProperty
    {
        get
        {
            return _privateHPTextProperty;
        }
    }

    public string HPText
    {
        get
        {
            return HPTextProperty.GetValue();
        }
        set
        {
            HPTextProperty.SetValue(value);
        }
    }

    /// <summary>
    /// Set in UnitsUpdated in the same way as AttackValue, from the unit's Health and the health
    /// bonus sum.
    /// </summary>
    private readonly Property<string> _privateHPValueProperty = new Property<string>();

    public Property<string> HPValueProperty
    {
        get
        {
            return _privateHPValueProperty;
        }
    }

    public string HPValue
    {
        get
        {
            return HPValueProperty.GetValue();
        }
        set
        {
            HPValueProperty.SetValue(value);
        }
    }

    private readonly Property<Texture2D> _privateDefenceIconProperty = new Property<Texture2D>();

    public Property<Texture2D> DefenceIconProperty
    {
        get
        {
            return _privateDefenceIconProperty;
        }
    }

    public Texture2D DefenceIcon
    {
        get
        {
            return DefenceIconProperty.GetValue();
        }
        set
        {
            DefenceIconProperty.SetValue(value);
        }
    }

    private readonly Property<string> _privateDefenceTextProperty = new Property<string>();

    public Property<string> DefenceTextProperty
    {
        get
        {
            return _privateDefenceTextProperty;
        }
    }

    public string DefenceText
    {
        get
        {
            return DefenceTextProperty.GetValue();
        }
        set
        {
            DefenceTextProperty.SetValue(value);
        }
    }

    /// <summary>
    /// Set in UnitsUpdated from the unit's Defence and the defence bonus sum, using the same
    /// positive-bonus rule as attack.
    /// </summary>
    private readonly Property<string> _privateDefenceValueProperty = new Property<string>();

    public Property<string> DefenceValueProperty
    {
        get
        {
            return _privateDefenceValueProperty;
        }
    }

    public string DefenceValue
    {
        get
        {
            return DefenceValueProperty.GetValue();
        }
        set
        {
            DefenceValueProperty.SetValue(value);
        }
    }

    private readonly Property<Texture2D> _privateMaintenanceCostIconProperty = new Property<Texture2D>();

    public Property<Texture2D> MaintenanceCostIconProperty
    {
        get
        {
            return _privateMaintenanceCostIconProperty;
        }
    }

    public Texture2D MaintenanceCostIcon
    {
        get
        {
            return MaintenanceCostIconProperty.GetValue();
        }
        set
        {
            MaintenanceCostIconProperty.SetValue(value);
        }
    }

    private readonly Property<Texture2D> _privateMaintenanceCostPriceIconProperty = new Property<Texture2D>();

    public Property<Texture2D> MaintenanceCostPriceIconProperty
    {
        get
        {
            return _privateMaintenanceCostPriceIconProperty;
        }
    }

    public Texture2D MaintenanceCostPriceIcon
    {
        get
        {
            return MaintenanceCostPriceIconProperty.GetValue();
        }
        set
        {
            MaintenanceCostPriceIconProperty.SetValue(value);
        }
    }

    private readonly Property<string> _privateMaintenanceCostTextProperty = new Property<string>();

    public Property<string> MaintenanceCostTextProperty
    {
        get
        {
            return _privateMaintenanceCostTextProperty;
        }
    }

    public string MaintenanceCostText
    {
        get
        {
            return MaintenanceCostTextProperty.GetValue();
        }
        set
        {
            MaintenanceCostTextProperty.SetValue(value);
        }
    }

    /// <summary>
    /// Receives the hourly upkeep rounded to zero decimals, followed by a space and the localized
    /// food-per-hour label.
    /// </summary>
    private readonly Property<string> _privateMaintenanceCostValueProperty = new Property<string>();

    public Property<string> MaintenanceCostValueProperty
    {
        get
        {
            return _privateMaintenanceCostValueProperty;
        }
    }

    public string MaintenanceCostValue
    {
        get
        {
            return MaintenanceCostValueProperty.GetValue();
        }
        set
        {
            MaintenanceCostValueProperty.SetValue(value);
        }
    }

    private readonly Property<Texture2D> _privateSpeedIconProperty = new Property<Texture2D>();

    public Property<Texture2D> SpeedIconProperty
    {
        get
        {
            return _privateSpeedIconProperty;
        }
    }

    public Texture2D SpeedIcon
    {
        get
        {
            return SpeedIconProperty.GetValue();
        }
        set
        {
            SpeedIconProperty.SetValue(value);
        }
    }

    private readonly Property<string> _privateSpeedTextProperty = new Property<string>();

    public Property<string> SpeedTextProperty
    {
        get
        {
            return _privateSpeedTextProperty;
        }
    }

    public string SpeedText
    {
        get
        {
            return SpeedTextProperty.GetValue();
        }
        set
        {
            SpeedTextProperty.SetValue(value);
        }
    }

    /// <summary>
    /// Receives the scaled speed inserted into the localized Speed_KmPerHour format string.
    /// </summary>
    private readonly Property<string> _privateSpeedValueProperty = new Property<string>();

    public Property<string> SpeedValueProperty
    {
        get
        {
            return _privateSpeedValueProperty;
        }
    }

    public string SpeedValue
    {
        get
        {
            return SpeedValueProperty.GetValue();
        }
        set
        {
            SpeedValueProperty.SetValue(value);
        }
    }

    private readonly Property<Texture2D> _privateMyPropertyProperty = new Property<Texture2D>();

    public Property<Texture2D> MyPropertyProperty
    {
        get
        {
            return _privateMyPropertyProperty;
        }
    }

    public Texture2D MyProperty
    {
        get
        {
            return MyPropertyProperty.GetValue();
        }
        set
        {
            MyPropertyProperty.SetValue(value);
        }
    }

    private readonly Property<string> _privateCarryingCapacityTextProperty = new Property<string>();

    public Property<string> CarryingCapacityTextProperty
    {
        get
        {
            return _privateCarryingCapacityTextProperty;
        }
    }

    public string CarryingCapacityText
    {
        get
        {
            return CarryingCapacityTextProperty.GetValue();
        }
        set
        {
            CarryingCapacityTextProperty.SetValue(value);
        }
    }

    /// <summary>
    /// Receives the scaled capacity formatted with zero decimals and "," as the separator, with no
    /// unit label added.
    /// </summary>
    private readonly Property<string> _privateCarryingCapacityValueProperty = new Property<string>();

    public Property<string> CarryingCapacityValueProperty
    {
        get
        {
            return _privateCarryingCapacityValueProperty;
        }
    }

    public string CarryingCapacityValue
    {
        get
        {
            return CarryingCapacityValueProperty.GetValue();
        }
        set
        {
            CarryingCapacityValueProperty.SetValue(value);
        }
    }

    /// <summary>
    /// IsAttack1 to IsAttack4 form a four-step scale that Attack(int) fills as thresholds, so a
    /// value of 2 turns on the first two and turns off the last two.
    /// </summary>
    private readonly Property<bool> _privateIsAttack1Property = new Property<bool>();

    public Property<bool> IsAttack1Property
    {
        get
        {
            return _privateIsAttack1Property;
        }
    }

    public bool IsAttack1
    {
        get
        {
            return IsAttack1Property.GetValue();
        }
        set
        {
            IsAttack1Property.SetValue(value);
        }
    }

    private readonly Property<bool> _privateIsAttack2Property = new Property<bool>();

    public Property<bool> IsAttack2Property
    {
        get
        {
            return _privateIsAttack2Property;
        }
    }

    public bool IsAttack2
    {
        get
        {
            return IsAttack2Property.GetValue();
        }
        set
        {
            IsAttack2Property.SetValue(value);
        }
    }

    private readonly Property<bool> _privateIsAttack3Property = new Property<bool>();

    public Property<bool> IsAttack3Property
    {
        get
        {
            return _privateIsAttack3Property;
        }
    }

    public bool IsAttack3
    {
        get
        {
            return IsAttack3Property.GetValue();
        }
        set
        {
            IsAttack3Property.SetValue(value);
        }
    }

    private readonly Property<bool> _privateIsAttack4Property = new Property<bool>();

    public Property<bool> IsAttack4Property
    {
        get
        {
            return _privateIsAttack4Property;
        }
    }

    public bool IsAttack4
    {
        get
        {
            return IsAttack4Property.GetValue();
        }
        set
        {
            IsAttack4Property.SetValue(value);
        }
    }

    /// <summary>
    /// IsDefence1 to IsDefence4 form a four-step scale set by Defence(int) with the same threshold
    /// rule as the attack flags.
    /// </summary>
    private readonly Property<bool> _privateIsDefence1Property = new Property<bool>();

    public Property<bool> IsDefence1Property
    {
        get
        {
            return _privateIsDefence1Property;
        }
    }

    public bool IsDefence1
    {
        get
        {
            return IsDefence1Property.GetValue();
        }
        set
        {
            IsDefence1Property.SetValue(value);
        }
    }

    private readonly Property<bool> _privateIsDefence2Property = new Property<bool>();

    public Property<bool> IsDefence2Property
    {
        get
        {
            return _privateIsDefence2Property;
        }
    }

    public bool IsDefence2
    {
        get
        {
            return IsDefence2Property.GetValue();
        }
        set
        {
            IsDefence2Property.SetValue(value);
        }
    }

    private readonly Property<bool> _privateIsDefence3Property = new Property<bool>();

    public Property<bool> IsDefence3Property
    {
        get
        {
            return _privateIsDefence3Property;
        }
    }

    public bool IsDefence3
    {
        get
        {
            return IsDefence3Property.GetValue();
        }
        set
        {
            IsDefence3Property.SetValue(value);
        }
    }

    private readonly Property<bool> _privateIsDefence4Property = new Property<bool>();

    public Property<bool> IsDefence4Property
    {
        get
        {
            return _privateIsDefence4Property;
        }
    }

    public bool IsDefence4
    {
        get
        {
            return IsDefence4Property.GetValue();
        }
        set
        {
            IsDefence4Property.SetValue(value);
        }
    }

    /// <summary>
    /// IsHP1 to IsHP4 form a four-step scale set by Health(int) with the same threshold rule as the
    /// attack flags.
    /// </summary>
    private readonly Property<bool> _privateIsHP1Property = new Property<bool>();

    public Property<bool> IsHP1Property
    {
        get
        {
            return _privateIsHP1Property;
        }
    }

    public bool IsHP1
    {
        get
        {
            return IsHP1Property.GetValue();
        }
        set
        {
            IsHP1Property.SetValue(value);
        }
    }

    private readonly Property<bool> _privateIsHP2Property = new Property<bool>();

    public Property<bool> IsHP2Property
    {
        get
        {
            return _privateIsHP2Property;
        }
    }

    public bool IsHP2
    {
        get
        {
            return IsHP2Property.GetValue();
        }
        set
        {
            IsHP2Property.SetValue(value);
        }
    }

    private readonly Property<bool> _privateIsHP3Property = new Property<bool>();

    public Property<bool> IsHP3Property
    {
        get
        {
            return _privateIsHP3Property;
        }
    }

    public bool IsHP3
    {
        get
        {
            return IsHP3Property.GetValue();
        }
        set
        {
            IsHP3Property.SetValue(value);
        }
    }

    private readonly Property<bool> _privateIsHP4Property = new Property<bool>();

    public Property<bool> IsHP4Property
    {
        get
        {
            return _privateIsHP4Property;
        }
    }

    public bool IsHP4
    {
        get
        {
            return IsHP4Property.GetValue();
        }
        set
        {
            IsHP4Property.SetValue(value);
        }
    }

    #endregion

    /// <summary>
    /// The default argument gives the prefab path for this block, and the base constructor receives
    /// it unchanged; callers may pass a different prefab, which must still contain a child named
    /// "Table".
    /// </summary>
    public BarrackCharacteristicsBlock(string prefab = "BuildingsPanel/Barrack/Unit/BarrackUnitCharacteristicsBlock")
        : base(prefab)
    {
    }

    /// <summary>
    /// Looks up the direct child named "Table" under the instantiated prefab; Unity's
    /// Transform.Find returns null when no such child exists, so the prefab layout must keep that
    /// name.
    /// </summary>
    protected override Transform ContentTransform
    {
        get
        {
            return Instance.transform.Find("Table");
        }
    }

    /// <summary>
    /// The width is fixed at 768. The height is the measured height of the Table's widgets, rounded
    /// to an integer, plus a constant 430. For example, bounds 210.6 high give 211 + 430 = 641.
    /// Mathf.RoundToInt sends exact halves to the even integer, so 210.5 gives 210.
    /// </summary>
    public override Point PreferableSize
    {
        get
        {
            var bounds = NGUIMath.CalculateRelativeWidgetBounds(ContentTransform);
            return new Point(768, Mathf.RoundToInt(bounds.size.y) + 430);
        }
    }

    /// <summary>
    /// The base runs first, then the labels and the type icon are set, and finally the strength and
    /// weakness rows are added as children. The two early returns after the icon switch leave the
    /// labels filled but add no rows.
    /// </summary>
    protected override void CreateControls()
    {
        base.CreateControls();

        var unitId = Data.Get<UnitId>("unitId");

        // An id of 0 means no unit is selected. The block keeps whatever values its properties
        // already hold and adds no rows.
        if (unitId == 0)
        {
            return;
        }

        var unit = Core.Game.Dictionary.Units[unitId];

        UnitTypeTitle = Language.Units_Dialog.UnitType;
        // Indexes the localized list with the numeric value of the unit's type, so the list order
        // has to follow the UnitType values.
        UnitTypeText = (string)Language.Units_Dialog.UnitTypes[(int)unit.Type];
        Strengths = Language.Units_Dialog.StrongAgainst + ":";
        Weaknesses = Language.Units_Dialog.WeekAgainst + ":";
        CharacteristicsText = Language.Units_Dialog.Characteristics;
        AttackText = Language.Units_Dialog.Attack;
        HPText = Language.Units_Dialog.Health;
        DefenceText = Language.Units_Dialog.Defence;
        MaintenanceCostText = Language.Units_Dialog.Maintenance;
        SpeedText = Language.Units_Dialog.Speed;
        CarryingCapacityText = Language.Units_Dialog.Capacity;

        // Only the six listed types get an icon name; any other value leaves UnitTypeIcon as it
        // was.
        switch (unit.Type)
        {
            case UnitType.Archer:
                UnitTypeIcon = "Archers";
                break;
            case UnitType.Cavalry:
                UnitTypeIcon = "Cavalry";
                break;
            case UnitType.Infantry:
                UnitTypeIcon = "Infantry";
                break;
            case UnitType.Siege:
                UnitTypeIcon = "Siege";
                break;
            case UnitType.Scout:
                UnitTypeIcon = "Scout";
                break;
            case UnitType.Killer:
                UnitTypeIcon = "Killer";
                break;
        }

        // A unit type with no priorities entry keeps its labels and icon but gets no comparison
        // rows.
        if (!Core.Game.Dictionary.AttackPriorities.ContainsKey(unit.Type))
        {
            return;
        }

        // Scouts are skipped even when the priorities do contain an entry for them.
        if (unit.Type == UnitType.Scout)
        {
            return;
        }

        var list = Core.Game.Dictionary.AttackPriorities[unit.Type].List;
        var strengthArray = new List<UnitType>();
        var weaknessArray = new List<UnitType>();

        // The sign of each priority value decides where it goes: negative values go to the
        // strength list, positive values to the weakness list, and zero to neither. The lists keep
        // the order of the source list.
        foreach (var item in list)
        {
            if (item.Value.Value < 0)
            {
                strengthArray.Add(item.Value.Type);
            }

            if (item.Value.Value > 0)
            {
                weaknessArray.Add(item.Value.Type);
            }
        }

        // One row is added per index up to the shorter of the two lists.
        int length = strengthArray.Count < weaknessArray.Count ? strengthArray.Count : weaknessArray.Count;

        // With 3 strengths and 2 weaknesses this adds two rows pairing strength[0] with
        // weakness[0] and strength[1] with weakness[1]; the third strength is not shown. An empty
        // list on either side adds no rows.
        for (int i = 0; i < length; i++)
        {
            AddChild(new BarrackUnitCharacteristicsItem(unit.Type, strengthArray[i], weaknessArray[i]));
        }
    }

    /// <summary>
    /// Recomputes the displayed speed, carrying capacity, upkeep, attack, defence and health from
    /// the unit's base values and the current bonuses. It returns early for an id of 0, like
    /// CreateControls.
    /// </summary>
    protected override void UnitsUpdated()
    {
        base.UnitsUpdated();

        var unitId = Data.Get<UnitId>("unitId");

        if (unitId == 0)
        {
            return;
        }

        var unit = Core.Game.Dictionary.Units[unitId];

        // The result is 1 when Data marks the unit as the player's own, and 0 otherwise.
        // Multiplying by it zeroes the upkeep, speed and capacity bonuses, so those three show
        // base values for other units. The attack, defence and health sums are not multiplied by
        // it.
        int own = Data.Get<bool>("isMyUnit") ? 1 : 0;
        // The bonus is a percentage turned into a fraction, so a boost of 25 becomes 0.25.
        float maintenanceBonus = DataHelper.GetBoostBonus(BoostType.UpkeepDecrease) * own / 100f;
        // Upkeep is multiplied by 3600 and then divided by one plus the bonus, so a bonus lowers
        // the cost. With Upkeep 0.002 and a 25 percent boost: 3600 × 0.002 = 7.2, then 7.2 / 1.25
        // = 5.76, which is later formatted with zero decimals.
        float hourlyMaintenanceCost = 3600f * unit.Upkeep / (1 + maintenanceBonus);

        // The speed bonus is a sum of percentages. TransportBanditTimeDecrease is subtracted
        // rather than added, and BreedingHorses only counts for scouts. The total is scaled by own
        // and divided by 100.
        float characteristicBonus = 
            (DataHelper.GetBoostBonus(BoostType.MovementSpeedIncrease)                          
            + DataHelper.GetBoostBonus(BoostType.OasisRaidTimeDecrease)                         
            + DataHelper.GetDignityBonus(BoostType.LootBonusPercent)                            
            - DataHelper.GetDignityBonus(BoostType.TransportBanditTimeDecrease)                 
            + DataHelper.GetUserResearchValue(ResearchType.HorseBreeding)                       
            + DataHelper.GetUserResearchValue(ResearchType.ScoutsSpeedUp)                       
            + (unit.Type == UnitType.Scout ? DataHelper.GetUserResearchValue(ResearchType.BreedingHorses) : 0f) 
            + DataHelper.GetHeroBonusValue(HeroSkillsType.HeroMobility))                  
            * own / 100f;

        // Base client speed is multiplied by one plus the bonus fraction. For example, a speed of
        // 10 with a 20 percent total gives 12, formatted with no decimals.
        string unitSpeed = Helper.FormatNumberWithSeparator(unit.SpeedClient * (1 + characteristicBonus), 0, ",");

        // The same variable is reused for each stat in turn, so each new sum must be computed
        // before its use and after the previous stat is finished.
        characteristicBonus = 
            (DataHelper.GetUserResearchValue(ResearchType.StrongerHorse)                        
            + DataHelper.GetHeroBonusValue(HeroSkillsType.ForagingMadeEasier)                   
            + DataHelper.GetArmorBonus(CharacterType.BufferCapacity))                     
            * own / 100f;

        string unitCarryingСapacity = Helper.FormatNumberWithSeparator(unit.Capacity * (1 + characteristicBonus), 0, ",");


        // The speed string is put into the localized format rather than being concatenated, so the
        // format decides where the number appears.
        SpeedValue = String.Format(Language.Units_Dialog.Speed_KmPerHour,unitSpeed);
        
        CarryingCapacityValue = unitCarryingСapacity;
        // The food-per-hour label is appended after a single space.
        MaintenanceCostValue = Helper.FormatNumberWithSeparator(hourlyMaintenanceCost, 0, ",") + " " + Language.Units_Dialog.FoodPerHour;
        
        // The attack bonus combines the three type-specific sources from the helpers below with
        // general hero, boost and dignity terms. Both transport-bandit dignity terms are
        // subtracted. Unlike speed and capacity, this sum is not multiplied by own.
        characteristicBonus = 
            (AttackResearchBonus(unit.Type)                             
             + AttackHeroBonus(unit.Type)                               
             + AttackArmorBonus(unit.Type)                              
             + DataHelper.GetHeroBonusValue(HeroSkillsType.AttackIncrease)
             + DataHelper.GetBoostBonus(BoostType.AttackIncrease)       
             + DataHelper.GetBoostBonus(BoostType.TransportBanditAttackIncrease) 
             + DataHelper.GetDignityBonus(BoostType.AttackPercentIncrease) 
             - DataHelper.GetDignityBonus(BoostType.TransportBanditAttackPercentDecrease)) 
            / 100f;

        // Only a net positive bonus switches to the "total (base + bonus)" form. A zero or
        // negative sum shows the plain base value.
        AttackValue = characteristicBonus > 0 ? GetCharacteristicValue(unit.Attack, characteristicBonus) : unit.Attack.ToString();

        // The defence bonus adds the type-specific research from DefenceResearchBonus to fixed
        // research, hero, armor, boost and dignity terms. The transport-bandit dignity term is
        // subtracted.
        characteristicBonus = 
            (DefenceResearchBonus(unit.Type)                        
            + DataHelper.GetUserResearchValue(ResearchType.Deceptions)              
            + DataHelper.GetHeroBonusValue(HeroSkillsType.DefenceIncrease)          
            + DataHelper.GetArmorBonus(CharacterType.DefenceNatarsAndOasisIncrease) 
            + DataHelper.GetBoostBonus(BoostType.DefenceIncrease)                           
            + DataHelper.GetBoostBonus(BoostType.TransportBanditDefenceIncrease)            
            + DataHelper.GetDignityBonus(BoostType.DefencePercentIncrease)                  
            - DataHelper.GetDignityBonus(BoostType.TransportBanditDefencePercentDecrease))  
            / 100f;

        // Uses the same display rule as attack: the detailed form only when the summed defence
        // bonus is above zero.
        DefenceValue = characteristicBonus > 0 ? GetCharacteristicValue(unit.Defence, characteristicBonus) : unit.Defence.ToString();
        
        // The health bonus has four terms with no type-specific part and no dignity terms.
        characteristicBonus = 
            (DataHelper.GetUserResearchValue(ResearchType.WeaponsOfPretence)        
            + DataHelper.GetBoostBonus(BoostType.HealthIncrease)         
            + DataHelper.GetArmorBonus(CharacterType.HealthNatarsAndOasisIncrease)
            + DataHelper.GetHeroBonusValue(HeroSkillsType.TroopsLifeIncrease)) / 100f;
        HPValue = characteristicBonus > 0 ? GetCharacteristicValue(unit.Health, characteristicBonus) : unit.Health.ToString();
    }

    /// <summary>
    /// Picks the research value whose bonus applies to the given unit type's attack; any type not
    /// listed contributes 0.
    /// </summary>
    private static float AttackResearchBonus(UnitType ut)
    {
        switch (ut)
        {
            case UnitType.Cavalry:
                return DataHelper.GetUserResearchValue(ResearchType.AxeOfRenown);
            case UnitType.Killer:
                return DataHelper.GetUserResearchValue(ResearchType.TheGreatAssault);
            case UnitType.Infantry:
                return DataHelper.GetUserResearchValue(ResearchType.SharpeningTools);
            case UnitType.Archer:
                return DataHelper.GetUserResearchValue(ResearchType.WoodProcessing);
            case UnitType.Siege:
                return DataHelper.GetUserResearchValue(ResearchType.EquipmentImprovement);
            case UnitType.Scout:
                return DataHelper.GetUserResearchValue(ResearchType.DecreaseExpeditionCost);
            default:
                return 0f;
        }
    }

    /// <summary>
    /// Picks the hero skill value that adds attack for the given unit type, returning 0 for any
    /// type outside the six cases.
    /// </summary>
    private static float AttackHeroBonus(UnitType ut)
    {
        switch (ut)
        {
            case UnitType.Cavalry:
                return DataHelper.GetHeroBonusValue(HeroSkillsType.CustomAxeBonus);
            case UnitType.Killer:
                return DataHelper.GetHeroBonusValue(HeroSkillsType.CustomSpearBonus);
            case UnitType.Infantry:
                return DataHelper.GetHeroBonusValue(HeroSkillsType.CustomSwordBonus);
            case UnitType.Archer:
                return DataHelper.GetHeroBonusValue(HeroSkillsType.CustomBowBonus);
            case UnitType.Siege:
                return DataHelper.GetHeroBonusValue(HeroSkillsType.CustomHarlepennyBonus);
            case UnitType.Scout:
                return DataHelper.GetHeroBonusValue(HeroSkillsType.CustomSneakBonus);
            default:
                return 0f;
        }
    }

    /// <summary>
    /// Has no Scout case, so scouts fall through to the default and get no armor attack bonus.
    /// </summary>
    private static float AttackArmorBonus(UnitType ut)
    {
        switch (ut)
        {
            case UnitType.Cavalry:
                return DataHelper.GetArmorBonus(CharacterType.AxeBonusMagic);
            case UnitType.Killer:
                return DataHelper.GetArmorBonus(CharacterType.SpearBonusMagic);
            case UnitType.Infantry:
                return DataHelper.GetArmorBonus(CharacterType.SwordBonusMagic);
            case UnitType.Archer:
                return DataHelper.GetArmorBonus(CharacterType.BowBonusMagic);
            case UnitType.Siege:
                return DataHelper.GetArmorBonus(CharacterType.HarlepennyBonusMagic);
            default:
                return 0f;
        }
    }

    /// <summary>
    /// Picks the research value added to defence for each of the six types; other types contribute
    /// 0.
    /// </summary>
    private static float DefenceResearchBonus(UnitType ut)
    {
        switch (ut)
        {
            case UnitType.Cavalry:
                return DataHelper.GetUserResearchValue(ResearchType.Chapan);
            case UnitType.Killer:
                return DataHelper.GetUserResearchValue(ResearchType.HeavyArmor);
            case UnitType.Infantry:
                return DataHelper.GetUserResearchValue(ResearchType.Armor);
            case UnitType.Archer:
                return DataHelper.GetUserResearchValue(ResearchType.LigthArmor);
            case UnitType.Siege:
                return DataHelper.GetUserResearchValue(ResearchType.WallReinforcement);
            case UnitType.Scout:
                return DataHelper.GetUserResearchValue(ResearchType.DefencePlusWall);
            default:
                return 0f;
        }
    }

    /// <summary>
    /// Turns a level into the four attack flags: any value of 0 or less clears all of them, and 4
    /// or more sets all of them.
    /// </summary>
    private void Attack(int value)
    {
        IsAttack1 = value > 0;
        IsAttack2 = value > 1;
        IsAttack3 = value > 2;
        IsAttack4 = value > 3;
    }

    /// <summary>
    /// Sets the four health flags with the same thresholds as Attack.
    /// </summary>
    private void Health(int value)
    {
        IsHP1 = value > 0;
        IsHP2 = value > 1;
        IsHP3 = value > 2;
        IsHP4 = value > 3;
    }

    /// <summary>
    /// Sets the four defence flags with the same thresholds as Attack.
    /// </summary>
    private void Defence(int value)
    {
        IsDefence1 = value > 0;
        IsDefence2 = value > 1;
        IsDefence3 = value > 2;
        IsDefence4 = value > 3;
    }

    /// <summary>
    /// The total and the bonus part are rounded on their own, half up, through ValueCheck. With
    /// valA 10 and valB 0.25 the total 12.5 rounds to 13 and the part 2.5 rounds to 3, giving "13
    /// (10 + 3)". Because the two are rounded separately, the shown parts need not add up to the
    /// total. The base value is printed through float ToString.
    /// </summary>
    private static string GetCharacteristicValue(float valA, float valB)
    {
        int val1 = ValueCheck(valA * (1 + valB)) ? (int)Math.Floor(valA * (1 + valB)) : (int)Math.Ceiling(valA * (1 + valB));
        int val2 = ValueCheck(valA * valB) ? (int)Math.Floor(valA * valB) : (int)Math.Ceiling(valA * valB);

        return val1 + " (" + valA + " + " + val2 + ")";
    }

    /// <summary>
    /// Returns true when the fractional part is below 0.5, which makes callers round down;
    /// otherwise they round up. For example, 12.4 gives true and 12.5 gives false.
    /// </summary>
    private static bool ValueCheck(float input)
    {
        return input < Math.Floor(input) + 0.5;
    }

}
