// UI kit stand-in (plain stand-in): layout. NGUIMath computes the bounds of widgets for real (each
// enabled widget's rect from its pivot and size, through the transforms, into the space asked);
// UITable places its active children in rows of `columns` cells sized by their widget bounds.
using System.Collections.Generic;
using UnityEngine;

public static class NGUIMath
{
    /// <summary>
    /// Pivot as a fraction of the size: (0,0) bottom-left, (0.5,0.5) centre, (1,1) top-right.
    /// </summary>
    internal static Vector2 GetPivotOffset(UIWidget.Pivot pv)
    {
        Vector2 v = Vector2.zero;
        if (pv == UIWidget.Pivot.Top || pv == UIWidget.Pivot.Center || pv == UIWidget.Pivot.Bottom) v.x = 0.5f;
        else if (pv == UIWidget.Pivot.TopRight || pv == UIWidget.Pivot.Right || pv == UIWidget.Pivot.BottomRight) v.x = 1f;
        if (pv == UIWidget.Pivot.Left || pv == UIWidget.Pivot.Center || pv == UIWidget.Pivot.Right) v.y = 0.5f;
        else if (pv == UIWidget.Pivot.TopLeft || pv == UIWidget.Pivot.Top || pv == UIWidget.Pivot.TopRight) v.y = 1f;
        return v;
    }

    /// <summary>
    /// Bounds of the widgets under trans (itself included), in trans's space.
    /// </summary>
    public static Bounds CalculateRelativeWidgetBounds(Transform trans)
    {
        return CalculateRelativeWidgetBounds(trans, trans);
    }

    /// <summary>
    /// Bounds of the enabled, active widgets under content that don't ignore their rect, in
    /// relativeTo's space; empty bounds at the origin when there are none.
    /// </summary>
    public static Bounds CalculateRelativeWidgetBounds(Transform relativeTo, Transform content)
    {
        UIWidget[] widgets = content.GetComponentsInChildren<UIWidget>();
        bool any = false;
        Vector3 min = Vector3.zero;
        Vector3 max = Vector3.zero;
        for (int i = 0; i < widgets.Length; ++i)
        {
            UIWidget w = widgets[i];
            if (!w.enabled || w.mIgnoreRect) continue;
            Vector2 po = w.pivotOffset;
            float x0 = -po.x * w.width;
            float y0 = -po.y * w.height;
            float x1 = x0 + w.width;
            float y1 = y0 + w.height;
            Transform wt = w.cachedTransform;
            Vector3[] corners =
            {
                new Vector3(x0, y0, 0f), new Vector3(x0, y1, 0f), new Vector3(x1, y1, 0f), new Vector3(x1, y0, 0f),
            };
            for (int c = 0; c < 4; ++c)
            {
                Vector3 p = relativeTo.InverseTransformPoint(wt.TransformPoint(corners[c]));
                if (!any)
                {
                    min = p;
                    max = p;
                    any = true;
                }
                else
                {
                    min = Vector3.Min(min, p);
                    max = Vector3.Max(max, p);
                }
            }
        }
        if (!any) return new Bounds(Vector3.zero, Vector3.zero);
        return new Bounds((min + max) * 0.5f, max - min);
    }
}

/// <summary>
/// Lays out its active children left to right in rows of `columns` cells (0 = one row), each
/// column as wide and each row as high as its biggest cell; the first cell's top-left corner is at
/// the table's origin. Reposition runs at Start, when repositionNow is set, or when called.
/// </summary>
public class UITable : MonoBehaviour
{
    public delegate void OnReposition();

    public int columns = 0;
    public bool repositionNow = false;
    public OnReposition onReposition;

    protected void Start()
    {
        Reposition();
    }

    protected void LateUpdate()
    {
        if (repositionNow) Reposition();
    }

    public void Reposition()
    {
        repositionNow = false;
        Transform t = transform;
        List<Transform> cells = new List<Transform>();
        for (int i = 0; i < t.childCount; ++i)
        {
            Transform child = t.GetChild(i);
            if (child.gameObject.activeSelf) cells.Add(child);
        }

        int cols = columns > 0 ? columns : Mathf.Max(cells.Count, 1);
        int rows = (cells.Count + cols - 1) / cols;
        Bounds[] bounds = new Bounds[cells.Count];
        float[] colWidth = new float[cols];
        float[] rowHeight = new float[Mathf.Max(rows, 1)];
        for (int i = 0; i < cells.Count; ++i)
        {
            bounds[i] = NGUIMath.CalculateRelativeWidgetBounds(cells[i]);
            Vector3 s = Vector3.Scale(bounds[i].size, cells[i].localScale);
            colWidth[i % cols] = Mathf.Max(colWidth[i % cols], s.x);
            rowHeight[i / cols] = Mathf.Max(rowHeight[i / cols], s.y);
        }

        float y = 0f;
        for (int r = 0; r < rows; ++r)
        {
            float x = 0f;
            for (int c = 0; c < cols && r * cols + c < cells.Count; ++c)
            {
                int i = r * cols + c;
                Transform cell = cells[i];
                Vector3 scale = cell.localScale;
                Vector3 pos = cell.localPosition;
                pos.x = x - bounds[i].min.x * scale.x;
                pos.y = y - bounds[i].max.y * scale.y;
                cell.localPosition = pos;
                x += colWidth[c];
            }
            y -= rowHeight[r];
        }

        if (onReposition != null) onReposition();
    }
}
