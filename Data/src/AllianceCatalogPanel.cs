/*
 * Captioned panel titled with the item-catalogue string, whose only added content is an
 * AllianceCatalogContent list.
 */
using Braredex.Vikings.Server.API;

public class AllianceCatalogPanel : CaptionPanel
{
    public AllianceCatalogPanel()
    {
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        Caption = Language.ClanStore_Dialog.ItemCatalogue;
        AddChild(new AllianceCatalogContent());
    }
}
