/*
 * Scout variant of the barrack characteristics block, with its own layout path and a 768 by 369
 * size.
 */
using Data;
using Braredex.Vikings.Server.API;

public class BarrackScoutCharacteristicsBlock : BarrackCharacteristicsBlock
{
    public BarrackScoutCharacteristicsBlock()
        : base("BuildingsPanel/Barrack/Unit/BarrackScoutUnitCharacteristicsBlock")
    {
    }

    public override Point PreferableSize
    {
        get { return new Point(768, 369); }
    }
}
