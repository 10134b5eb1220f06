/*
 * Panel for one unit, read from the panel data as "unitId"; with UnitId.None it adds neither a
 * caption nor content.
 */
using Braredex.Vikings.Server.API.Dictionary;

public class UnitPanel : CaptionPanel
{
    public UnitId unitId;

    protected override void CreateControls()
    {
        base.CreateControls();

        unitId = this.Data.Get<UnitId>("unitId");
        if (unitId == UnitId.None)
        {
            return;
        }

        Caption = (string)Language.Units.Name[(int)unitId];

        AddChild(new CommonUnitContent());
    }
}
