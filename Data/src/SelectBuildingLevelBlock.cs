/*
 * Popup listing the levels offered for the building type selected in the SentinelContent read from
 * PanelData under "sentinel". It marks the current level and, once a level is picked, stores it
 * and returns to the previous panel.
 */
using UnityEngine;

public class SelectBuildingLevelBlock : DynamicControl
{
    // --- Constructors
    public SelectBuildingLevelBlock(PanelData data) : base("EmptyPopUpControlWithBackground"){
        _content = data.Get<SentinelContent>("sentinel");
    }

    public override Point PreferableSize
    {
        // Height counts only tiles, since the two spacers are subtracted: 3 levels give 60 + 3 *
        // 80 = 300.
        get { return new Point(569, 60 + (ChildCount - 2) * 80, 0); }
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        AddChild(new VBorderSpacingControl(30));
        var optionModels = _content.GetBuildingLevelList(_content.GetSelectedBuildingType().Id);
        for (int i = 0; i < optionModels.Count; i++)  
        {
            SelectTileControl tile;
            var model = optionModels[i];
            // Levels are matched to the current selection by label.
            if (model.Label == _content.GetSelectedBuildingLevel().Label)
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
    private SelectTileControl _selectedTile;

    // --- Private Fields
    private readonly SentinelContent _content;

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

        _content.SelectBuildingLevel(model as SentinelLevelSearchModel, true);
        PanelManager.Back();
    }
}
