/*
 * Pins the object to a chosen horizontal and vertical anchor in PanelManager's scaled coordinates.
 * It runs in the editor too, and recomputes only when the scale, either anchor, or the screen
 * height changes.
 */
using UnityEngine;

[ExecuteInEditMode]
public class PanelManagerAnchor : MonoBehaviour
{
	private float _scale;
    private int _lastHeight;
    private HorizontalAnchor _lastHorizontal;
    private VerticalAnchor _lastVertical;

    public HorizontalAnchor Horizontal;
    public VerticalAnchor Vertical;

    private void Update()
    {
        if (!PanelManager.Instance) return;
        // Cache check: all four remembered values must match for the method to return early.
        if (Mathf.Approximately(_scale, PanelManager.Instance.Scale) && _lastHorizontal == Horizontal && _lastVertical == Vertical && _lastHeight == Screen.height) return;

        _lastHeight = Screen.height;
        _scale = PanelManager.Instance.Scale;
        _lastHorizontal = Horizontal;
        _lastVertical = Vertical;

        var pos = transform.localPosition;

        switch (Horizontal)
        {
            case HorizontalAnchor.Left:
                // Left and Right use fixed x offsets of ±384 that do not depend on screen width.
                pos.x = -384f;
                break;

            case HorizontalAnchor.Center:
                pos.x = 0;
                break;

            case HorizontalAnchor.Right:
                pos.x = 384f;
                break;
        }

        // Screen height in scaled units. For example, 1080 / 1.5 = 720, so Top lands at y = 360
        // and GameTop at 360 minus the upper panel height.
        float height = Screen.height / _scale;

        switch (Vertical)
        {
            case VerticalAnchor.Top:
                pos.y = height * (0.5f);
                break;

            case VerticalAnchor.GameTop:
                pos.y = height * (0.5f) - PanelManager.Instance.UpPanelHeight;
                break;

            case VerticalAnchor.Center:
                pos.y = 0;
                break;

            case VerticalAnchor.GameBottom:
                pos.y = -height * (0.5f) + PanelManager.Instance.BottomPanelHeight;
                break;

            case VerticalAnchor.Bottom:
                pos.y = -height * (0.5f);
                break;
        }

        // Rounds to whole units.
        pos.x = Mathf.Round(pos.x);
        pos.y = Mathf.Round(pos.y);

        transform.localPosition = pos;
    }
}
