/*
 * Info block with a view button that opens the wall panel of the alliance the mail refers to.
 */
using EZData;
using UnityEngine;
using Data;

public class InfoViewSystemMailControl : InfoSystemMailControl
{
    private readonly Property<string> _privateViewButtonTextProperty = new Property<string>();

    public InfoViewSystemMailControl()
        : base("InfoViewButtonBlock")
    {
    }

    public Property<string> ViewButtonTextProperty
    {
        get { return _privateViewButtonTextProperty; }
    }

    public string ViewButtonText
    {
        get { return ViewButtonTextProperty.GetValue(); }
        set { ViewButtonTextProperty.SetValue(value); }
    }

    public override Point PreferableSize
    {
        get { return new Point(768, 220); }
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        ViewButtonText = Language.Common.Review;
    }

    public void ViewtClick()
    {
        // Nothing happens when there is no alliance or its Id is not positive; otherwise the
        // alliance is passed to AllianceWallPanel under the key "alliance".
        if (Alliance != null && Alliance.Id > 0)
        {
            PanelData data = new PanelData();
            data.Set("alliance", Alliance);
            PanelManager.Instance.OpenPanel(typeof(AllianceWallPanel), data);
        }
    }
}
