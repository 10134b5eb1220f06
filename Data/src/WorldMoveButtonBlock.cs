/*
 * Single-button block whose label is set to a fixed literal text on every control update instead
 * of a localized string.
 */
using Data;
using EZData;

public class WorldMoveButtonBlock : OneButtonBlock
{
    public WorldMoveButtonBlock():base(string.Empty)
    {

    }

    public override void ButtonClick()
    {
    }

    protected override void UpdateControls()
    {
        base.UpdateControls();

        Text = "Телепорт";
    }

}
