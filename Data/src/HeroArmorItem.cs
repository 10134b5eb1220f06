/*
 * List entry that describes one armor piece for a given hero. The constructor fills every display
 * property once, from the armor's dictionary entry, localized names and the hero's level. These
 * cover the icon, the name, the quality background and colored label, the level requirement and
 * its color, and one characteristic row per material boost of the armor's class type. IsSelected
 * and IsWeared are not set here. Click only forwards to subscribers of Clicked.
 */
using System;
using EZData;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class HeroArmorItem : DynamicControl
{
  #region --- props ---
  #region Armor------------------------

  /// <summary>
  /// The armor this item was built from, readable by Clicked subscribers through the sender.
  /// </summary>
  public Data.ArmorData Armor
  {
    get;
    private set;
  }

  #endregion

  #region IsSelectedProperty-------------------------

  private readonly Property<Boolean> _privateIsSelectedProperty = new Property<Boolean>();

  public Property<Boolean> IsSelectedProperty
  {
    get { return _privateIsSelectedProperty; }
  }

  public Boolean IsSelected
  {
    get { return IsSelectedProperty.GetValue(); }
    set { IsSelectedProperty.SetValue(value); }
  }
  #endregion

  #region IsWearedProperty-------------------------

  private readonly Property<Boolean> _privateIsWearedProperty = new Property<Boolean>();

  public Property<Boolean> IsWearedProperty
  {
    get { return _privateIsWearedProperty; }
  }

  public Boolean IsWeared
  {
    get { return IsWearedProperty.GetValue(); }
    set { IsWearedProperty.SetValue(value); }
  }
  #endregion

  #region IsAllowedByLevelProperty-------------------------

  private readonly Property<Boolean> _privateIsAllowedByLevelProperty = new Property<Boolean>();

  public Property<Boolean> IsAllowedByLevelProperty
  {
    get { return _privateIsAllowedByLevelProperty; }
  }

  public Boolean IsAllowedByLevel
  {
    get { return IsAllowedByLevelProperty.GetValue(); }
    set { IsAllowedByLevelProperty.SetValue(value); }
  }
  #endregion

  #region IconProperty-------------------------

  private readonly Property<Texture2D> _privateIconProperty = new Property<Texture2D>();

  public Property<Texture2D> IconProperty
  {
    get { return _privateIconProperty; }
  }

  public Texture2D Icon
  {
    get { return IconProperty.GetValue(); }
    set { IconProperty.SetValue(value); }
  }
  #endregion

  #region NameProperty-------------------------

  private readonly Property<String> _privateNameProperty = new Property<String>();

  public Property<String> NameProperty
  {
    get { return _privateNameProperty; }
  }

  public String Name
  {
    get { return NameProperty.GetValue(); }
    set { NameProperty.SetValue(value); }
  }
  #endregion

  #region qualityProperty-------------------------

  private readonly Property<Texture2D> _privateQualityProperty = new Property<Texture2D>();

  public Property<Texture2D> QualityProperty
  {
    get { return _privateQualityProperty; }
  }

  public Texture2D Quality
  {
    get { return QualityProperty.GetValue(); }
    set { QualityProperty.SetValue(value); }
  }
  #endregion

  #region qualityTextProperty-------------------------

  private readonly Property<String> _privateQualityTextProperty = new Property<String>();

  public Property<String> QualityTextProperty
  {
    get { return _privateQualityTextProperty; }
  }

  public String QualityText
  {
    get { return QualityTextProperty.GetValue(); }
    set { QualityTextProperty.SetValue(value); }
  }
  #endregion

  #region MinHeroLevelProperty-------------------------

  private readonly Property<Int32> _privateMinHeroLevelProperty = new Property<Int32>();

  public Property<Int32> MinHeroLevelProperty
  {
    get { return _privateMinHeroLevelProperty; }
  }

  public Int32 MinHeroLevel
  {
    get { return MinHeroLevelProperty.GetValue(); }
    set { MinHeroLevelProperty.SetValue(value); }
  }
  #endregion

  #region ItemCharacteristics-------------------------

  /// <summary>
  /// Filled once in the constructor with one entry per material boost; nothing here clears it.
  /// </summary>
  private readonly Collection<HeroItemCharacteristic> _privateItemCharacteristics = new Collection<HeroItemCharacteristic>();

  public Collection<HeroItemCharacteristic> ItemCharacteristics
  {
    get { return _privateItemCharacteristics; }
  }
  #endregion

  #region LevelTextColorProperty-------------------------

  private readonly Property<Color> _privateLevelTextColorProperty = new Property<Color>();

  public Property<Color> LevelTextColorProperty
  {
    get { return _privateLevelTextColorProperty; }
  }

  public Color LevelTextColor
  {
    get { return LevelTextColorProperty.GetValue(); }
    set { LevelTextColorProperty.SetValue(value); }
  }
  #endregion
  #endregion

  #region --- fields ---
  #endregion

  #region --- methods ---
  #region constructor

  public HeroArmorItem(Data.ArmorData armor, Data.HeroData hero)
  {
    Color32 red   = new Color32(0xFF, 0x13, 0x01, 0xFF);
    Color32 green = new Color32(0xFF, 0xBD, 0x30, 0xFF);

    Armor = armor;

    // Dictionary entry for this armor id; it supplies the icon URL, the level requirement and the
    // boosts.
    var info = Core.Game.Dictionary.Armors[armor.Id];

    SetImage(IconProperty, info.IconURL);

    Name = (string)Language.Armors.Armors_Name[armor.Id];

    // The background texture is picked by the numeric class type; for example, a class value of 3
    // loads "materialClassBackground/material_background3".
    SetImageFromResource(QualityProperty, "materialClassBackground/material_background" + (int)armor.ClassType);
    QualityText = GetColoredQulity(armor.ClassType);

    MinHeroLevel = info.MinHeroLevel;
    // Equal levels count as allowed, so a level 10 hero meets a requirement of 10; the color on
    // the next line follows this flag.
    IsAllowedByLevel = hero.Level >= info.MinHeroLevel;
    LevelTextColor = IsAllowedByLevel ? green : red;

    // Only boosts for this armor's own class type are listed; each label comes from a localized
    // array indexed by the boost type's number.
    foreach (var materialBoost in info.GetBoostsByMaterialClassType(armor.ClassType))
    {
      ItemCharacteristics.Add(new HeroItemCharacteristic((string)Language.Forge_Dialog.BonusesOfMaterialsForCraft[(int)materialBoost.Type], materialBoost.Value));
    }
  }
  #endregion // constructor

  #region event

  public event ParameterHandler<HeroArmorItem> Clicked;

  /// <summary>
  /// Raises Clicked with this item as the argument; with no subscribers nothing happens.
  /// </summary>
  public void Click()
  {
    if (Clicked != null)
      Clicked(this);
  }

  #endregion

  /// <summary>
  /// Looks up the localized class name by the class type's number and puts the color tag chosen for
  /// that class on both sides of it.
  /// </summary>
  private string GetColoredQulity(MaterialClassType classType)
  {
    string l = Language.Armors.Armors_Types[(int)classType];
    switch (classType)
    {
      //#efba00
      case MaterialClassType.Legendary: return "[efba00]" + l + "[efba00]";
      //#84268f
      case MaterialClassType.Epic:      return "[84268f]" + l + "[84268f]";
      //#1860aa
      case MaterialClassType.Magic:     return "[1860aa]" + l + "[1860aa]";
      //#46870d
      case MaterialClassType.Unusual:   return "[46870d]" + l + "[46870d]";
      //#ffffff
      case MaterialClassType.Usual:     return "[ffffff]" + l + "[ffffff]";
      //#7d7d7d
      case MaterialClassType.Simple:    return "[7d7d7d]" + l + "[7d7d7d]";
      // Class types not listed above get the plain localized name with no color tag.
      default:                          return l;
    }
  }

  #endregion
}
