/// <summary>
/// Shows a barrack message only while the city's unit training queue is empty, and rechecks this on
/// creation and on each units update.
/// </summary>
public class BarrackMessageBlock : MessageBlock
{
    public BarrackMessageBlock(string text) : base(text, null)
    {
    }

    public override Point PreferableSize
    {
        get { return new Point(); }
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        UnitsUpdated();
    }

    protected override void UnitsUpdated()
    {
        base.UnitsUpdated();
        // Without bound data there is no city to check, so visibility is left as it was.
        if (Data == null)
        {
            return;
        }

        CityData city = Core.Game.User.GetCity(Data.CityId);
        Visible = city.UnitsQueue.Count == 0;
    }
}
