/*
 * Captioned panel for the boost type stored in panel data under "BoostType". The caption comes
 * from the localized name table indexed by the enum's integer value. It falls back to the enum
 * name when that entry is empty, and the body is a BoostShopPanelContent.
 */
using Braredex.Vikings.Server.API.Dictionary;

public class BoostShopPanel : CaptionPanel
{
    public BoostShopPanel()
    {
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        BoostType type = Data.Get<BoostType>("BoostType");
        // The cast makes the enum value the array index, so the table needs an entry at every
        // value that is used.
        Caption = Language.Boosts.BoostsName[(int)type];

        if (string.IsNullOrEmpty(Caption))
        {
            Caption = type.ToString();
        }

        AddChild(new BoostShopPanelContent());
    }
}
