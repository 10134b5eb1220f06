/*
 * Each time anchors update, this resizes or rescales WidgetToFit so that a box with OriginalSize's
 * aspect ratio matches this widget's width or height. FitType picks the axis. FitMinimal and
 * FitMaximal choose between the width and height fits by comparing scale ratios. FitViaScale keeps
 * WidgetToFit at OriginalSize and applies a uniform transform scale instead of changing its width
 * and height.
 */
using UnityEngine;

public class WidgetFitter : UIWidget
{
    public enum FitOptions
    {
        FitHeight,
        FitWidth,
        FitMinimal,
        FitMaximal
    }
    
    
    public UIWidget WidgetToFit;
    public WidgetFitter.FitOptions FitType = WidgetFitter.FitOptions.FitMinimal;
    public bool FitViaScale;
    /// <summary>
    /// Both components must be non-zero, since every fit divides by them.
    /// </summary>
    public Vector2 OriginalSize = Vector2.zero;
    
    
    protected override void OnAnchor()
    {
        base.OnAnchor();

        // Without a target, only the base anchoring runs.
        if (this.WidgetToFit == null)
            return;
        switch (this.FitType)
        {
            case WidgetFitter.FitOptions.FitHeight:
                this.FitHeight();
                break;
            case WidgetFitter.FitOptions.FitWidth:
                this.FitWidth();
                break;
            case WidgetFitter.FitOptions.FitMaximal:
                this.FitMax();
                break;
            case WidgetFitter.FitOptions.FitMinimal:
                this.FitMin();
                break;
        }
    }

    private void FitMin()
    {
        // Take this widget at 200x100 and OriginalSize at 100x100. yScale is 1 and xScale is 2, so
        // FitHeight runs and the target becomes 100x100, which fits inside. FitMax would pick
        // FitWidth and give 200x200, which covers the widget.
        float yScale = this.height / this.OriginalSize.y;
        float xScale = this.width / this.OriginalSize.x;
        if (yScale > xScale)
            this.FitWidth();
        else
            this.FitHeight();
    }

    private void FitMax()
    {
        float yScale = this.height / this.OriginalSize.y;
        float xScale = this.width / this.OriginalSize.x;
        if (yScale > xScale)
            this.FitHeight();
        else
            this.FitWidth();
    }

    private void FitWidth()
    {
        // Without FitViaScale the scale stays at one, which undoes any scale left from an earlier
        // scaled fit.
        Vector3 localScale = Vector3.one;
        Vector2 originalSize = this.OriginalSize;
        if (this.FitViaScale)
        {
            // For width 300 and OriginalSize 150x100, the scale is 2 and the size stays 150x100,
            // so the target appears 300x200.
            localScale.x = this.width / this.OriginalSize.x;
            localScale.y = localScale.x;
        }
        else
            originalSize = new Vector2(this.width, this.width * this.OriginalSize.y / this.OriginalSize.x);
        // Each value is assigned only when it differs, so an unchanged fit writes nothing to the
        // target.
        if (this.WidgetToFit.cachedTransform.localScale != localScale)
            this.WidgetToFit.cachedTransform.localScale = localScale;
        // Widget sizes are integers, so the float size is rounded to the nearest pixel.
        int fittedHeight = Mathf.RoundToInt(originalSize.y);
        if (this.WidgetToFit.height != fittedHeight)
            this.WidgetToFit.height = fittedHeight;
        if (Mathf.RoundToInt(originalSize.x) == this.WidgetToFit.width)
            return;
        this.WidgetToFit.width = Mathf.RoundToInt(originalSize.x);
    }

    private void FitHeight()
    {
        Vector3 localScale = Vector3.one;
        Vector2 originalSize = this.OriginalSize;
        if (this.FitViaScale)
        {
            // This mirrors FitWidth, using the height ratio for both axes.
            localScale.y = this.height / this.OriginalSize.y;
            localScale.x = localScale.y;
        }
        else
            originalSize = new Vector2(this.height * this.OriginalSize.x / this.OriginalSize.y, this.height);
        if (this.WidgetToFit.cachedTransform.localScale != localScale)
            this.WidgetToFit.cachedTransform.localScale = localScale;
        int fittedHeight = Mathf.RoundToInt(originalSize.y);
        if (this.WidgetToFit.height != fittedHeight)
            this.WidgetToFit.height = fittedHeight;
        if (Mathf.RoundToInt(originalSize.x) == this.WidgetToFit.width)
            return;
        this.WidgetToFit.width = Mathf.RoundToInt(originalSize.x);
    }
}
