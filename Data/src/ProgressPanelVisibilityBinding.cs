/*
 * Drives a ProgressPanel from changes in a bound item collection instead of creating item views.
 * Any insert expands the panel. Removing the last item, or clearing, hides the panel.
 */
using EZData;
using UnityEngine;

public class ProgressPanelVisibilityBinding : NguiItemsSourceBinding {
    private ProgressPanel _progressPanel;

    public override void Awake() {
        base.Awake();
        // The panel must sit on the same GameObject. Failing fast here keeps the handlers below
        // from hitting a null panel.
        _progressPanel = GetComponent<ProgressPanel>();
        if( _progressPanel == null ) {
            throw new MissingComponentException( string.Format( "ProgressPanel component is missing in {0}", name ) );
        }
    }

    protected override void OnItemInsert( int position, Context item ) {
        // Expand accepts any non-expanded state, so the first insert opens the panel even from
        // Hidden.
        _progressPanel.Expand();
    }

    protected override void OnItemRemove( int position ) {
        // A count of 1 is treated as the removal of the final item, so the collection count here
        // still includes the item being removed.
        if( _collection.ItemsCount == 1 ) {
            _progressPanel.Hide();
        }
    }

    protected override void OnItemsClear() {
        _progressPanel.Hide();
    }
}
