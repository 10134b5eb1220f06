/*
 * Provides a stretchable modal background panel whose inner "content" widget is kept narrower than
 * the panel by a padding on each side; the width is recalculated whenever the panel's rect
 * changes.
 */
using UnityEngine;


public class AlertBackgroundControl : DynamicControl
{
    #region Fields
    private readonly int _paddings;
    #endregion

    #region Constructors
    public AlertBackgroundControl() : this(0)
    {
        
    }

    public AlertBackgroundControl(int padding)
        : base("EnemyPlayerPanel/Modal/DialogBack")
    {
        _paddings = padding;
        IsFlexibleWidth = IsFlexibleHeight = true;
    }

    #endregion

    protected override Transform ContentTransform
    {
        // Returns the child named "content", or null before the prefab instance exists.
        get { return Instance ? Instance.transform.Find("content") : null; }
    }

    protected override void RectChanged()
    {
        base.RectChanged();
        UIWidget widget = ContentTransform.GetComponent<UIWidget>();
        // The padding is taken from both sides, e.g. a 570-wide panel with padding 10 gives
        // content 550 wide.
        widget.width = UIWidget.width - 2 * _paddings;
    }
}
