/// <summary>
/// Bonuses of the armor in Data.ArmorData: one row for each boost of its material class.
/// </summary>
public class ArmorBonusBlock : BonusBlock
{
    protected override void CreateControls()
    {
        base.CreateControls();

        Caption = Language.ArmorsMoreDetailed_Dialog.Bonuses;

        var armorData = Data.ArmorData;
        if (armorData == null)
        {
            Visible = false;
            return;
        }

        var armor = Core.Game.Dictionary.Armors[armorData.Id];
        foreach (var boost in armor.GetBoostsByMaterialClassType(armorData.ClassType))
        {
            AddChild(new ArmorBonusItem(boost));
        }
    }
}
