/*
 * Lists every unit from the game dictionary in a scroll under a no-food warning, and keeps that
 * warning's visibility current. CreateControls builds the layout, fills the scroll once,
 * subscribes to unit, city and user change events and runs the first check. Clean removes the same
 * three handlers.
 */
#pragma warning disable 67, 1591

public class BarrackUnitListContent : DynamicControl
{
    private Scroll _scroll;
    private BarrackNoFoodMessageBlock _noFood;

    public BarrackUnitListContent() : base("EmptyControlWithBackground")
    {
    }

    protected override void CreateControls()
    {
        IsFlexibleHeight = IsFlexibleWidth = true;
        base.CreateControls();

        _scroll = new Scroll();

        AddChild(new VBorderSpacingControl(18));
        AddChild(_noFood = new BarrackNoFoodMessageBlock());
        AddChild(new SpacingControl(0, 7));
        AddChild(_scroll);
        AddChild(new VBorderSpacingControl(7));

        FillPanel();


        // Each subscription here is matched by an unsubscribe in Clean, so both places must change
        // together.
        Core.Game.UnitsManager.Changed += UnitChangeHandler;
        Core.Game.CityManager.CityChanged += CityChangedHandler;
        Core.Game.UserManager.UserChanged += UserChangedHandler;

        CheckResources();
    }

    public override void Clean()
    {
        base.Clean();
        Core.Game.UnitsManager.Changed -= UnitChangeHandler;
        Core.Game.CityManager.CityChanged -= CityChangedHandler;
        Core.Game.UserManager.UserChanged -= UserChangedHandler;
    }

    private void FillPanel()
    {
        foreach (var pair in Core.Game.Dictionary.Units)
        {
            _scroll.AddChild(new BarrackUnitListItem(pair.Value));
        }
    }

    private void UnitChangeHandler(UpdateTypes types, int cityId, System.Collections.Generic.List<Braredex.Vikings.Server.API.Dictionary.UnitId> list)
    {
        // Changes for other cities are ignored; only the city the user is viewing drives the
        // warning.
        if (Core.Game.User.CurrentCityId != cityId) return;
        CheckResources();
    }

    private void CityChangedHandler(int cityId)
    {
        if (Core.Game.User.CurrentCityId != cityId) return;
        CheckResources();
    }

    private void UserChangedHandler()
    {
        CheckResources();
    }

    private void CheckResources()
    {
        // The warning shows when the check with argument 0 fails.
        _noFood.Visible = !DataHelper.CheckUnitResourceGain(0);
    }
}
