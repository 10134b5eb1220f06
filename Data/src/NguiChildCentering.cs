/*
 * Every frame, in the editor too, lays out child widgets in a horizontal row centered on this
 * object. The first pass sums the widths of children that have a UIWidget. The second starts at
 * minus half that sum, places each widget from that x through Helper.GetWidgetPosition, keeps its
 * y, and advances by its width.
 */
using UnityEngine;


[ExecuteInEditMode]
public class NguiChildCentering : MonoBehaviour
{
    void Update()
    {
        var widgetWidth = 0;
        for (int i = 0, imax = transform.childCount; i < imax; ++i)
        {
            Transform t = transform.GetChild(i);
            var widget = t.GetComponent<UIWidget>();
            if (!widget) continue;

            widgetWidth += widget.width;
        }

        // Example: widths 100 and 60 total 160, so posX is -80 for the first widget and 20 for the
        // second.
        int posX = -widgetWidth/2;

        for (int i = 0, imax = transform.childCount; i < imax; ++i)
        {
            Transform trans = transform.GetChild(i);
            var widget = trans.GetComponent<UIWidget>();
            if (!widget) continue;

            Transform t = widget.cachedTransform;
            Vector3 pos = t.localPosition;

            var newPos = Helper.GetWidgetPosition(posX, 0, widget);
            var newPos2 = new Vector3(newPos.x, pos.y);
            // Writing only on change avoids touching transforms that are already in place.
            if (pos != newPos2)
            {
                t.localPosition = newPos2;
            }
            posX += widget.width;
        }
    }
}
