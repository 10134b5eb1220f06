/*
 * Builds a read-only view of another player's hero from one UserStatistic, doing all its work once
 * in the constructor. The constructor reads the hero's level and name, compares its Xp with the
 * next level's entry in the hero level dictionary to fill the progress bar and text, and sets the
 * skin model. It then fills each of six equipment slots from GetWearedArmor. Each shown value is
 * kept in a Property<T> object paired with a plain accessor that reads and writes it. Nothing is
 * recomputed afterwards, so later changes to the UserStatistic do not reach the display, and
 * ItemClicked only writes a log line.
 */
using System.Collections.Generic;

using EZData;

using UnityEngine;

/// <summary>
/// Shows another player's hero: level, name, progress to the next level, skin and the item worn in
/// each of six slots.
/// </summary>
class EnemyPlayerHeroControl : DynamicControl
{
    /// <summary>
    /// Stored so that GetWearedArmor can read Hero.Armors; that method reads this field, never the
    /// constructor argument.
    /// </summary>
    public Data.UserStatistic UserStatistic;
    /// <summary>
    /// Fixed width of 740; a height of zero lets the layout decide.
    /// </summary>
    private readonly Point _size = new Point(740, 0, 0);

    /// <summary>
    /// The userStatistic argument must not be null, since its Hero is read before anything else.
    /// The string is handed to the base control, and the whole display is built in this body.
    /// </summary>
    public EnemyPlayerHeroControl(Data.UserStatistic userStatistic)
        : base("EnemyPlayerPanel/HeroTabController")
    {
        // This must be assigned before the first GetWearedArmor call further down, because that
        // call reads the field.
        UserStatistic = userStatistic;
        // This is the same hero object as userStatistic.Hero, which is also read directly on the
        // next two lines.
        var heroData = UserStatistic.Hero;
        // Assumes Hero is not null; the constructor throws otherwise.
        Level = userStatistic.Hero.Level;
        Name = userStatistic.Hero.Name;
        // No entry for the next level means the hero is at the top level: the bar shows full and
        // the text stays empty.
        if (!Core.Game.Dictionary.HeroLevels.ContainsKey(heroData.Level + 1))
        {
            ExpSliderValue = 1;
            ExpText = string.Empty;
        }
        else
        {
            // The indexer cannot throw here because ContainsKey for the same key was checked just
            // above.
            var heroLevel = Core.Game.Dictionary.HeroLevels[heroData.Level + 1];
            // The bar is the fraction of the next level's Xp already held, for example 1500 of
            // 3000 gives 0.5; both fields are whole numbers, so Xp is taken as a float first.
            ExpSliderValue = (float)heroData.Xp / heroLevel.Xp;
            // Both numbers use a comma separator with no decimals, for example "1,500/3,000".
            ExpText = string.Format("{0}/{1}", Helper.FormatNumberWithSeparator(heroData.Xp, 0, ","), Helper.FormatNumberWithSeparator(heroLevel.Xp, 0, ","));
        }

        // This is declared ahead of the lookup so that TryGetValue can fill it as an out argument.
        DictionaryInfo.HeroSkin skin;
        // An unknown skin id leaves the hero model unset rather than failing.
        if (Core.Game.Dictionary.HeroSkins.TryGetValue(heroData.SkinId, out skin))
            SetImage(HeroModelProperty, skin.Model);

        // Slot ids: 2 body armor, 3 boots, 1 head, 4 weapon, 5 left accessory, 6 right accessory.
        // Each slot shows the item icon and its class background, or shows the empty-slot back
        // when nothing is worn.
        Data.ArmorData data = GetWearedArmor(2);
        // A null value means that no item in Hero.Armors has SlotId 2, so the slot shows as empty.
        if (data != null)
        {
            WearedArmorBackVisible = false;
            // The worn item's id must exist in the armor dictionary, or this lookup throws.
            SetImage(WearedArmorImageProperty, Core.Game.Dictionary.Armors[data.Id].IconURL);
            // The background resource is chosen by the numeric class type appended to the path.
            SetImageFromResource(WearedArmorClassTypeProperty, "materialClassBackground/material_background" + (int)data.ClassType, false);
        }
        else
            WearedArmorBackVisible = true;

        // The data variable is reused, so every slot block assigns it again before its own null
        // check, otherwise a slot would show the previous slot's item.
        data = GetWearedArmor(3);
        if (data != null)
        {
            WearedBootsBackVisible = false;
            // Like every slot, the icon comes from the armor dictionary by item id, while the
            // class background comes from the worn item's own ClassType.
            SetImage(WearedBootsImageProperty, Core.Game.Dictionary.Armors[data.Id].IconURL);
            SetImageFromResource(WearedBootsClassTypeProperty, "materialClassBackground/material_background" + (int)data.ClassType, false);
        }
        else
            WearedBootsBackVisible = true;

        data = GetWearedArmor(1);
        if (data != null)
        {
            WearedHeadBackVisible = false;
            SetImage(WearedHeadImageProperty, Core.Game.Dictionary.Armors[data.Id].IconURL);
            SetImageFromResource(WearedHeadClassTypeProperty, "materialClassBackground/material_background" + (int)data.ClassType, false);
        }
        else
            WearedHeadBackVisible = true;

        data = GetWearedArmor(4);
        if (data != null)
        {
            WearedWeaponBackVisible = false;
            SetImage(WearedWeaponImageProperty, Core.Game.Dictionary.Armors[data.Id].IconURL);
            SetImageFromResource(WearedWeaponClassTypeProperty, "materialClassBackground/material_background" + (int)data.ClassType, false);
        }
        else
            WearedWeaponBackVisible = true;

        data = GetWearedArmor(5);
        if (data != null)
        {
            WearedAccessoriesLeftBackVisible = false;
            SetImage(WearedAccessoriesLeftImageProperty, Core.Game.Dictionary.Armors[data.Id].IconURL);
            SetImageFromResource(WearedAccessoriesLeftClassTypeProperty, "materialClassBackground/material_background" + (int)data.ClassType, false);
        }
        else
            WearedAccessoriesLeftBackVisible = true;

        // This is the last of six lookups; each one scans the full Armors list from the start, so
        // the list is walked up to six times per construction.
        data = GetWearedArmor(6);
        if (data != null)
        {
            WearedAccessoriesRightBackVisible = false;
            SetImage(WearedAccessoriesRightImageProperty, Core.Game.Dictionary.Armors[data.Id].IconURL);
            SetImageFromResource(WearedAccessoriesRightClassTypeProperty, "materialClassBackground/material_background" + (int)data.ClassType, false);
        }
        else
            WearedAccessoriesRightBackVisible = true;
    }

    /// <summary>
    /// The Property object is created once per instance by a getter-only initializer, so its
    /// reference stays the same for the life of the control; only the value inside changes.
    /// </summary>
    public Property<Sprite> HeroModelProperty { get; } = new Property<Sprite>();

    /// <summary>
    /// The constructor fills this value through SetImage on HeroModelProperty rather than through
    /// this setter.
    /// </summary>
    public Sprite HeroModel
    {
        get { return HeroModelProperty.GetValue(); }
        set { HeroModelProperty.SetValue(value); }
    }

    /// <summary>
    /// This is set once from Hero.Level in the constructor, with no check of its range.
    /// </summary>
    public Property<int> LevelProperty { get; } = new Property<int>();

    public int Level
    {
        get { return LevelProperty.GetValue(); }
        set { LevelProperty.SetValue(value); }
    }

    public Property<string> NameProperty { get; } = new Property<string>();

    public string Name
    {
        get { return NameProperty.GetValue(); }
        set { NameProperty.SetValue(value); }
    }

    /// <summary>
    /// The constructor sets this to 1 at the top level and otherwise to Xp divided by the next
    /// level's Xp; an Xp above that threshold gives a value above 1.
    /// </summary>
    public Property<float> ExpSliderValueProperty { get; } = new Property<float>();
    public float ExpSliderValue
    {
        get { return ExpSliderValueProperty.GetValue(); }
        set { ExpSliderValueProperty.SetValue(value); }
    }

    /// <summary>
    /// This stays empty at the top level; otherwise it holds two separator-formatted numbers joined
    /// by a slash.
    /// </summary>
    public Property<string> ExpTextProperty { get; } = new Property<string>();

    public string ExpText
    {
        get { return ExpTextProperty.GetValue(); }
        set { ExpTextProperty.SetValue(value); }
    }

    /// <summary>
    /// Each of the six slots has three properties: an item image, a class background image and an
    /// empty-slot back flag. The flag is set on every path, but the two images are set only when an
    /// item is worn, so an empty slot keeps the images' default values.
    /// </summary>
    public Property<Texture2D> WearedHeadImageProperty { get; } = new Property<Texture2D>();

    public Texture2D WearedHeadImage
    {
        get { return WearedHeadImageProperty.GetValue(); }
        set { WearedHeadImageProperty.SetValue(value); }
    }

    /// <summary>
    /// This is false when the head slot holds an item and true when it is empty.
    /// </summary>
    public Property<bool> WearedHeadBackVisibleProperty { get; } = new Property<bool>();

    public bool WearedHeadBackVisible
    {
        get { return WearedHeadBackVisibleProperty.GetValue(); }
        set { WearedHeadBackVisibleProperty.SetValue(value); }
    }

    public Property<Texture2D> WearedHeadClassTypeProperty { get; } = new Property<Texture2D>();

    public Texture2D WearedHeadClassType
    {
        get { return WearedHeadClassTypeProperty.GetValue(); }
        set { WearedHeadClassTypeProperty.SetValue(value); }
    }

    /// <summary>
    /// The body armor slot uses SlotId 2, even though the head slot's properties are declared
    /// first.
    /// </summary>
    public Property<Texture2D> WearedArmorImageProperty { get; } = new Property<Texture2D>();

    public Texture2D WearedArmorImage
    {
        get { return WearedArmorImageProperty.GetValue(); }
        set { WearedArmorImageProperty.SetValue(value); }
    }

    public Property<bool> WearedArmorBackVisibleProperty { get; } = new Property<bool>();

    public bool WearedArmorBackVisible
    {
        get { return WearedArmorBackVisibleProperty.GetValue(); }
        set { WearedArmorBackVisibleProperty.SetValue(value); }
    }

    public Property<Texture2D> WearedArmorClassTypeProperty { get; } = new Property<Texture2D>();

    public Texture2D WearedArmorClassType
    {
        get { return WearedArmorClassTypeProperty.GetValue(); }
        set { WearedArmorClassTypeProperty.SetValue(value); }
    }

    public Property<Texture2D> WearedBootsImageProperty { get; } = new Property<Texture2D>();

    public Texture2D WearedBootsImage
    {
        get { return WearedBootsImageProperty.GetValue(); }
        set { WearedBootsImageProperty.SetValue(value); }
    }

    public Property<bool> WearedBootsBackVisibleProperty { get; } = new Property<bool>();

    public bool WearedBootsBackVisible
    {
        get { return WearedBootsBackVisibleProperty.GetValue(); }
        set { WearedBootsBackVisibleProperty.SetValue(value); }
    }

    public Property<Texture2D> WearedBootsClassTypeProperty { get; } = new Property<Texture2D>();

    public Texture2D WearedBootsClassType
    {
        get { return WearedBootsClassTypeProperty.GetValue(); }
        set { WearedBootsClassTypeProperty.SetValue(value); }
    }

    /// <summary>
    /// The weapon slot uses SlotId 4.
    /// </summary>
    public Property<Texture2D> WearedWeaponImageProperty { get; } = new Property<Texture2D>();

    public Texture2D WearedWeaponImage
    {
        get { return WearedWeaponImageProperty.GetValue(); }
        set { WearedWeaponImageProperty.SetValue(value); }
    }

    public Property<bool> WearedWeaponBackVisibleProperty { get; } = new Property<bool>();

    public bool WearedWeaponBackVisible
    {
        get { return WearedWeaponBackVisibleProperty.GetValue(); }
        set { WearedWeaponBackVisibleProperty.SetValue(value); }
    }

    public Property<Texture2D> WearedWeaponClassTypeProperty { get; } = new Property<Texture2D>();

    public Texture2D WearedWeaponClassType
    {
        get { return WearedWeaponClassTypeProperty.GetValue(); }
        set { WearedWeaponClassTypeProperty.SetValue(value); }
    }

    /// <summary>
    /// The left accessory slot uses SlotId 5, and the right one uses SlotId 6.
    /// </summary>
    public Property<Texture2D> WearedAccessoriesLeftImageProperty { get; } = new Property<Texture2D>();

    public Texture2D WearedAccessoriesLeftImage
    {
        get { return WearedAccessoriesLeftImageProperty.GetValue(); }
        set { WearedAccessoriesLeftImageProperty.SetValue(value); }
    }

    public Property<bool> WearedAccessoriesLeftBackVisibleProperty { get; } = new Property<bool>();

    public bool WearedAccessoriesLeftBackVisible
    {
        get { return WearedAccessoriesLeftBackVisibleProperty.GetValue(); }
        set { WearedAccessoriesLeftBackVisibleProperty.SetValue(value); }
    }

    public Property<Texture2D> WearedAccessoriesLeftClassTypeProperty { get; } = new Property<Texture2D>();

    public Texture2D WearedAccessoriesLeftClassType
    {
        get { return WearedAccessoriesLeftClassTypeProperty.GetValue(); }
        set { WearedAccessoriesLeftClassTypeProperty.SetValue(value); }
    }

    public Property<Texture2D> WearedAccessoriesRightImageProperty { get; } = new Property<Texture2D>();

    public Texture2D WearedAccessoriesRightImage
    {
        get { return WearedAccessoriesRightImageProperty.GetValue(); }
        set { WearedAccessoriesRightImageProperty.SetValue(value); }
    }

    public Property<bool> WearedAccessoriesRightBackVisibleProperty { get; } = new Property<bool>();

    public bool WearedAccessoriesRightBackVisible
    {
        get { return WearedAccessoriesRightBackVisibleProperty.GetValue(); }
        set { WearedAccessoriesRightBackVisibleProperty.SetValue(value); }
    }

    public Property<Texture2D> WearedAccessoriesRightClassTypeProperty { get; } = new Property<Texture2D>();

    public Texture2D WearedAccessoriesRightClassType
    {
        get { return WearedAccessoriesRightClassTypeProperty.GetValue(); }
        set { WearedAccessoriesRightClassTypeProperty.SetValue(value); }
    }

    /// <summary>
    /// Every call returns the same Point instance, which is created once when the control is
    /// constructed.
    /// </summary>
    public override Point PreferableSize
    {
        get { return _size; }
    }

    /// <summary>
    /// Returns the first item worn in the given slot, or null when the slot is empty.
    /// </summary>
    private Data.ArmorData GetWearedArmor(int SlotId)
    {
        // ищет вещь на определяемой части тела
        foreach (Data.ArmorData armor in UserStatistic.Hero.Armors.List)
        {
            // The first matching item is returned. If two items share a SlotId, only the one
            // earlier in the list is ever shown, and an empty list gives null.
            if (armor.SlotId != SlotId) continue;
            
            return armor;
        }
        return null;
    }

    /// <summary>
    /// Only logs clicks; non-integer arguments are ignored.
    /// </summary>
    public void ItemClicked(object itemIndex)
    {
        // The check only passes a boxed int, so a long, a string or null is dropped without a log
        // line.
        if (!(itemIndex is int))
            return;
        // The boxed index is converted to text by the string concatenation; for example, index 3
        // logs "Item icon with index 3 clicked".
        Core.LogVerbose("Item icon with index " + itemIndex + " clicked");
    }
}
