/// <summary>
/// Lists the buildings that can be placed at the panel data's placement in its city, inside a
/// scroll between two spacers. Each row is a BuildingsStoreItem taken from the pool, or created
/// when the pool returns none. Clean returns the rows to the pool before the base cleanup runs. A
/// null building list leaves the scroll empty.
/// </summary>
public class BuildingStoreContent : DynamicControl
{
    private Scroll _scroll;

    #region Init

    public BuildingStoreContent() : base("EmptyControlWithBackground")
    {
        this._layoutType = LayoutType.Vertical;
    }


    #endregion


    #region PROPERTIES

    public override Point PreferableSize
    {
        get { return new Point(768); }
    }

    #endregion


    #region PROTECTED METHODS

    protected override void CreateControls()
    {
        base.CreateControls();

        this._scroll = new Scroll();

        this.AddChild(new VBorderSpacingControl(12));
        this.AddChild(this._scroll);
        this.AddChild(new VBorderSpacingControl(11));

        this.FillContent();
    }

    #endregion


    #region Private

    private void FillContent()
    {
        var buildings = Core.Game.CityManager.GetAvailableBuildings(this.Data.CityId, this.Data.PlacementId);
        if (buildings == null)
            return;
        for (var i = 0; i < buildings.Count; i++)
        {
            var currentItem = PoolManager.Instance.GetControl<BuildingsStoreItem>();

            if (currentItem == null)
            {
                currentItem = new BuildingsStoreItem();
            }

            this._scroll.AddChild(currentItem);
            currentItem.SetBuilding(buildings[i]);
        }
    }

    public override void Clean()
    {
        this._scroll.AddChildsToPool<BuildingsStoreItem>();
        base.Clean();
    }

    #endregion
}
