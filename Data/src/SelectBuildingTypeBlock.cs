/*
 * Popup listing building types from the SentinelContent read from PanelData under "sentinel". It
 * marks the current type and, once a type is picked, stores it in the content and returns to the
 * previous panel.
 */
using UnityEngine;

public class SelectBuildingTypeBlock : DynamicControl
{
    // --- Constructors
    public SelectBuildingTypeBlock(PanelData data) : base("EmptyPopUpControlWithBackground")
    {
        _content = data.Get<SentinelContent>("sentinel");
    }

    public override Point PreferableSize
    {
        // Height counts only tiles, since the two spacers are subtracted: 4 types give 60 + 4 * 80
        // = 380.
        get { return new Point(569, 60 + (ChildCount - 2) * 80, 0); }
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        AddChild(new VBorderSpacingControl(30));
        var optionModels = _content.GetBuildingTypeList();
        for (int i = 0; i < optionModels.Count; i++)  
        {
            var model = optionModels[i];
            // A type with Id 2 is left out of the list.
            if (model.Id == 2)
            {
                continue;
            }
            SelectTileControl tile;
            // The tile whose Id matches the selected type starts active and is kept so a later
            // pick can deactivate it.
            if (model.Id == _content.GetSelectedBuildingType().Id)
            {
                tile = new SelectTileControl(model, true);
                _selectedTile = tile;
            }
            else
            {
                tile = new SelectTileControl(model, false);
            }
            tile.OnSearchFilterChange += OnSearchFilterChangeHandler;
            AddChild(tile);
        }
        AddChild(new VBorderSpacingControl(30));
    }

    // --- Private Fields
    private readonly SentinelContent _content;

    private SelectTileControl _selectedTile;

    /// <summary>
    /// Deactivates the old tile before storing the new one, passes the choice to the content, then
    /// goes back.
    /// </summary>
    private void OnSearchFilterChangeHandler(SentinelSearchElmentModel model, SelectTileControl tile)
    {
        if (_selectedTile != null)
        {
            _selectedTile.Deactivate();
        }
        _selectedTile = tile;

        _content.SelectBuildingType(model as SentinelBuildingSearchModel);
        PanelManager.Back();
    }
}
