/*
 * A message block built on the hospital prefab that calls UnitsUpdated as soon as its base
 * controls exist.
 */
using Braredex.Vikings.Server.API;

public class HospitalMessageBlock : MessageBlock
{
    public HospitalMessageBlock(string text)
        : base(text, "BuildingsPanel/Hospital/HospitalMessageBlock")
    {
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        UnitsUpdated();
    }
}
