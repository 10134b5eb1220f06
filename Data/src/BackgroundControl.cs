/*
 * Draws a background that stretches both ways and keeps its inner "content" widget narrower than
 * itself by the padding on each side.
 */
using UnityEngine;

public class BackgroundControl : DynamicControl {
    private int _paddings;

    public BackgroundControl() : this(0) { }

    public BackgroundControl(int padding, string prefabName = null) : base(string.IsNullOrEmpty(prefabName) ? "BackgroundControl" : prefabName) {
        _paddings = padding;
        IsFlexibleWidth = IsFlexibleHeight = true;
    }

    protected override Transform ContentTransform { get { return Instance ? Instance.transform.Find("content") : null; } }

    protected override void RectChanged() {
        base.RectChanged();
        UIWidget content = ContentTransform.GetComponent<UIWidget>();
        // Padding counts on both sides: an outer width of 300 with padding 10 gives a content
        // width of 280.
        content.width = UIWidget.width - 2 * _paddings;
    }
}
