/// <summary>
/// Top block of the armor details: the armor's image and description, and its type, quality and
/// the hero level it needs. The armor is the one in Data.ArmorData.
/// </summary>
public class ArmorDescriptionBlock : DescriptionBlock
{
    public ArmorDescriptionBlock(string prefab)
        : base(prefab)
    {
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        var armorData = Data.ArmorData;
        if (armorData == null)
        {
            Visible = false;
            return;
        }

        var armor = Core.Game.Dictionary.Armors[armorData.Id];
        SetImage(BuildingImageProperty, armor.IconURL);
        Description = (string)Language.Armors.Armors_Description[armorData.Id];
        AdditionalInfo = string.Format("{0}: {1}\n{2}: {3}\n{4}: {5}",
            Language.ArmorsMoreDetailed_Dialog.Type, (string)Language.Armors.Armors_Types[(int)armor.ProtectionType],
            Language.ArmorsMoreDetailed_Dialog.QualityOfItem, (string)Language.Forge_Dialog.Material_Types[(int)armorData.ClassType],
            Language.ArmorsMoreDetailed_Dialog.RequiredLvlOfHero, armor.MinHeroLevel);
        AdditionalInfoVisibility = true;
        IsLock = armor.MinHeroLevel > Core.Game.User.CurrentCity.Hero.Level;
    }
}
