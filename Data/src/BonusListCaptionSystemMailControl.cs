/*
 * Caption block that heads a bonus list in a system mail, with a height that follows the widgets
 * under its "childs" transform.
 */
using EZData;
using UnityEngine;
using Data;

public class BonusListCaptionSystemMailControl : SystemCommonBlock
{
    private readonly Property<string> _privateCaptionProperty = new Property<string>();

    public BonusListCaptionSystemMailControl()
        : base("InfoBonusListCaptionBlock")
    {
    }

    public Property<string> CaptionProperty
    {
        get { return _privateCaptionProperty; }
    }

    public string Caption
    {
        get { return CaptionProperty.GetValue(); }
        set { CaptionProperty.SetValue(value); }
    }

    protected override Transform ContentTransform
    {
        get { return Instance.transform.Find("childs"); }
    }

        /// <summary>
        /// Width is 0 and height is the measured content plus 100; for example, content 243.6 high
        /// rounds to 244 and gives 344.
        /// </summary>
        public override Point PreferableSize
    {
        get
        {
            Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(ContentTransform);
            return new Point(0, Mathf.RoundToInt(bounds.size.y) + 100);
        }
    }
}
