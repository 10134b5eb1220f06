/*
 * Lines up the widgets in List side by side in one row centered on local x 0. Spacing[i] is the
 * gap added after widget i. It also runs in edit mode. Start always lays out the row, and Update
 * lays it out again only when a cached width no longer matches the widget's width.
 */
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class WidgetHorizontalLayout : MonoBehaviour
{
    [SerializeField, HideInInspector]
    public int[] Spacing;
    
    public UIWidget[] List;
    
    /// <summary>
    /// Holds each widget's width as of the last layout, used to detect resizes.
    /// </summary>
    private List<int> _widths = new List<int>();
    
    private void Start()
    {
        Reposition(true);
    }

    private void Update()
    {
        Reposition(false);
    }
    
    public void Reposition(bool force = false) 
    {
        // When forced, or when the list length changes, the cache is rebuilt from the current
        // widths.
        if(force || _widths.Count != List.Length) 
        {
            _widths.Clear();
            for(int i = 0; i < List.Length; i++)
                _widths.Add(List[i].width);
        }
        
        bool change = false;
        for(int i = 0; i < List.Length; i++)
        {
            if(_widths[i] == List[i].width)
                continue;
            
            change = true;
            break;
        }
        
        if(!force && !change)
            return;

        int width = 0;
        for(int i = 0; i < List.Length; i++) 
        {
            width += List[i].width;
            _widths[i] = List[i].width;
        }

        // Every Spacing entry is added to the total, even one past the last gap.
        for(int i = 0; i < Spacing.Length; i++)
            width += Spacing[i];

        // For widths 100 and 50 and Spacing [10], the total is 160 and x starts at -80. The first
        // widget spans -80 to 20, and the second starts at 30. Integer division truncates an odd
        // total.
        int x = -width / 2;        
        for(int i = 0; i < List.Length; i++) 
        {
            Vector3 pos = List[i].transform.localPosition;
            switch(List[i].pivot)
            {
                case UIWidget.Pivot.TopLeft:
                case UIWidget.Pivot.Left:
                case UIWidget.Pivot.BottomLeft:
                    pos.x = x;
                    break;
                    
                case UIWidget.Pivot.Top:
                case UIWidget.Pivot.Center:
                case UIWidget.Pivot.Bottom:
                    // A centered pivot sits half a width past the start; with width 100 and x -80
                    // that is -30.
                    pos.x = x + List[i].width / 2;
                    break;
                    
                case UIWidget.Pivot.TopRight:
                case UIWidget.Pivot.Right:
                case UIWidget.Pivot.BottomRight:
                    pos.x = x + List[i].width;
                    break;
            }

            List[i].transform.localPosition = pos;
            x += List[i].width;
            
            // The bound check lets Spacing be shorter than List; missing gaps count as zero.
            if(i < Spacing.Length)
                x += Spacing[i];
        }
    }
}
