/*
 * Draws a single textured quad with the assigned material. The quad's corners come from
 * drawingDimensions and its UVs from UVRect. OnFill adds four vertices, four UVs and four colors
 * in the same corner order, so each corner gets its matching texture coordinate.
 */
using UnityEngine;

/// <summary>
/// Widget that displays a Camera's render texture.
/// </summary>
public class UIRenderTexture : UIWidget
{
    public Material renderTexture;
	/// <summary>
	/// The default covers the whole texture; a smaller rect shows only part of it.
	/// </summary>
	public Rect UVRect = new Rect(0, 0, 1, 1);
	
	public override Material material
    {
		get { return this.renderTexture; }
	}
	
	/// <summary>
    /// Widget's UVs
    /// </summary>
    protected virtual Vector4 drawingUVs
    {
        get
        {
			// The vector holds (left, bottom, right, top), so OnFill can pair x or z with y or w
			// to get each corner.
			return new Vector4(UVRect.xMin, UVRect.yMin, UVRect.xMax, UVRect.yMax);
        }
    }
	
	/// <summary>
	/// Append the local geometry buffers to the specified ones.
	/// </summary>

    public override void OnFill (BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols)
	{
        Texture tex = this.mainTexture;

        // Without a main texture the widget adds no geometry and draws nothing.
        if (tex == null) return;
		
		Vector4 v = this.drawingDimensions;
		Vector4 u = this.drawingUVs;
		
		// The corners are added as bottom-left, top-left, top-right, bottom-right, and the UVs
		// below follow the same order.
		verts.Add(new Vector3(v.x, v.y));
        verts.Add(new Vector3(v.x, v.w));
        verts.Add(new Vector3(v.z, v.w));
        verts.Add(new Vector3(v.z, v.y));

        uvs.Add(new Vector2(u.x, u.y));
        uvs.Add(new Vector2(u.x, u.w));
        uvs.Add(new Vector2(u.z, u.w));
        uvs.Add(new Vector2(u.z, u.y));

        // The widget's alpha replaces the color's own alpha on all four corners.
        Color c = color;
        c.a = alpha;

        cols.Add(c);
        cols.Add(c);
        cols.Add(c);
        cols.Add(c);
	}
	
    /// <summary>
    /// Final widget's dimensions
    /// </summary>
    public override Vector4 drawingDimensions
    {
        get
        {
            Vector2 offset = this.pivotOffset;
			
			// With a centered pivot (offset 0.5, 0.5) and a 100x40 widget, x0=-50, y0=-20, x1=50,
			// y1=20.
			float x0 = -offset.x * this.mWidth;
			float y0 = -offset.y * this.mHeight;
			float x1 = x0 + this.mWidth;
			float y1 = y0 + this.mHeight;
			
            // b is zero, so dx and dy are zero and each lerp runs over the full x0..x1 or y0..y1
            // span.
            Vector4 b = Vector4.zero;
			
            float dx = b.x + b.z;
            float dy = b.y + b.w;
            // With mDrawRegion (0, 0, 1, 1) the full rect is kept. An x of 0.25 moves the left
            // edge a quarter of the width inward.
            float cx = Mathf.Lerp(x0, x1 - dx, this.mDrawRegion.x);
            float cy = Mathf.Lerp(y0, y1 - dy, this.mDrawRegion.y);
            float dz = Mathf.Lerp(x0 + dx, x1, this.mDrawRegion.z);
            float dw = Mathf.Lerp(y0 + dy, y1, this.mDrawRegion.w);

            return new Vector4(cx, cy, dz, dw);
        }
    }
}
