/// <summary>
/// One bonus row of an armor: the characteristic that a material boost raises and its percentage.
/// </summary>
public class ArmorBonusItem : BonusBlockItem
{
    private readonly MaterialBoost _boost;

    public ArmorBonusItem(MaterialBoost boost)
    {
        _boost = boost;
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        IsScrollBar = false;
        BonusIconName = "icon_45_bonus";
        BonusText = (string)Language.Forge_Dialog.BonusesOfMaterialsForCraft[(int)_boost.Type];
        CurrentBonusValue = GetStringByValueType(_boost.Value, _boost.Value, BonusValueType.Percentage, true);
    }
}
