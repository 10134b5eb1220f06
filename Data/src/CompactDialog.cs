/*
 * Dialog whose height is the sum of the preferred heights of the controls registered as compact.
 * Subclasses register children with AddCompactControl, ignoring duplicates. Each UpdateControls
 * recomputes the height and then repositions the dialog.
 */
using System.Collections.Generic;

public class CompactDialog : DynamicDialog
{
    public CompactDialog(string prefabName = null) : base(!string.IsNullOrEmpty(prefabName) ? prefabName : "EmptyDialogWithShading")
    {
    }

    public override Point PreferableSize
    {
        get { return _compactSize; }
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        // The list is emptied on every CreateControls, so controls from an earlier build are not
        // counted.
        _compactList.Clear();
    }

    protected DynamicControl AddCompactControl(DynamicControl control)
    {
        if (_compactList.Contains(control))
        {
            return control;
        }

        _compactList.Add(control);

        return control;
    }

    protected void CalculateCompact()
    {
        // Only Y is recomputed, and X keeps whatever subclasses set. Hidden controls and
        // non-positive heights are skipped, so visible heights of 82, 0 and 400 give 482.
        _compactSize.Y = 0;

        foreach (DynamicControl control in _compactList)
        {
            if (!control.Visible)
            {
                continue;
            }

            Point preferableSize = control.PreferableSize;

            if (preferableSize.Y <= 0)
            {
                continue;
            }

            _compactSize.Y += preferableSize.Y;
        }
    }

    protected override void UpdateControls()
    {
        base.UpdateControls();

        CalculateCompact();
        UpdatePosition();
    }

    protected Point _compactSize = new Point();
    private readonly List<DynamicControl> _compactList = new List<DynamicControl>();
}
