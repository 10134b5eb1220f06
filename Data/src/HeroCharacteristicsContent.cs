/*
 * Content control of the hero bonuses panel, built from the "EmptyControlWithBackground" template.
 * It reports a fixed preferred size through PreferableSize.
 */
using System;
using System.Collections.Generic;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;
using EZData;

public class HeroCharacteristicsContent : DynamicControl
{
  #region methods
  #region constructor

  public HeroCharacteristicsContent()
    : base("EmptyControlWithBackground")
  { }
  #endregion // constructor

  public override Point PreferableSize
  {
    get { return _size; }
  }

  private double GetHeroArmorBonus(HeroSkillsType type)
  {
    double tBonus = 0.0;
    List<Data.ArmorData> listArmor = Data.City.Hero.Armors.List;
    for (int index = 0; index < listArmor.Count; ++index)
    {
      Data.ArmorData item = listArmor[index];
      var armor = Core.Game.Dictionary.Armors[item.Id];
      foreach (var materialBoost in armor.GetBoostsByMaterialClassType(item.ClassType))
      {
        if (materialBoost.Type.ToString() != type.ToString()) continue;
        tBonus += materialBoost.Value;
      }
    }

    return tBonus;
  }

  private string GetLocalizedCategory(int category)
  {
    switch (category)
    {
      case (int)HeroSkillCategoryType.Economic:
        return Language.PalaceWarrior_HeroBonuses_Screen.Economic;

      case (int)HeroSkillCategoryType.Military:
        return Language.PalaceWarrior_HeroBonuses_Screen.Military;

      default:
        return string.Empty;
    }
  }

  /// <summary>
  /// Returned by PreferableSize; 768 on the first axis, the same value the skin screen content
  /// uses.
  /// </summary>
  private readonly Point _size = new Point(768, 0, 0);
  #endregion // methods
}
