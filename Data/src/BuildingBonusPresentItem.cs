/// <summary>
/// Row for one present granted by a building level. When controls update and Data is set, a present
/// of type Item gets its count, the localized name looked up by its item id, and a fixed icon name.
/// Other present types are not filled here.
/// </summary>
public class BuildingBonusPresentItem : BonusBlockItem
{
    private DictionaryInfo.BuildingLevelPresent _present;

    public BuildingBonusPresentItem(DictionaryInfo.BuildingLevelPresent present)
    {
        _present = present;
    }

    protected override void UpdateControls()
    {
        base.UpdateControls();
        if (Data == null)
            return;
        if (_present.Type == Braredex.Vikings.Server.API.Dictionary.PresentType.Item)
        {
            var item = Core.Game.Dictionary.Items[_present.ItemId];
            CurrentBonusValue = GetStringByValueType(_present.Count, 0, BonusValueType.None, false, true);
            BonusText = Language.Items.Name[item.Id];
            BonusIconName = "icon_58_sunduk";
        }
    }

}
