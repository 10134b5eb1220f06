/*
 * Base panel that adds a caption control, reused from PoolManager when one is available and newly
 * created otherwise. It exposes the caption's text and back-on-close flag, which read as null or
 * false when there is no caption, with setters that do nothing. BackOnClose is loaded from panel
 * data on creation. UpdateControls hides an empty caption, and Clean returns the caption to the
 * pool.
 */
using System;

public class CaptionPanel : DynamicPanel 
{
	public CaptionPanel() : base(null)
	{
	}

    public PanelCaptionControl CaptionControl { get; private set; }

    public string Caption
    {
        // Null both before CreateControls and after Clean.
        get { return CaptionControl != null ? CaptionControl.Text : null; }
        set
        {
            if (CaptionControl != null)
            {
                CaptionControl.Text = value;
            }
        }
    }

    public bool BackOnClose
    {
        get { return CaptionControl != null && CaptionControl.BackOnClose; }
        // Setting it stores the value on the caption and clears BackWasClicked.
        set
        {
            if (CaptionControl == null)
            {
                return;
            }

            CaptionControl.BackOnClose = value;
            CaptionControl.BackWasClicked = false;
        }
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        CaptionControl = PoolManager.Instance.GetControl<PanelCaptionControl>();
        if (CaptionControl == null)
        {
            CaptionControl = new PanelCaptionControl();
        }
        AddChild(CaptionControl);

        // A missing "BackOnClose" entry reads as the default false.
        BackOnClose = Data.Get<bool>("BackOnClose");
    }


    protected override void UpdateControls()
    {
        base.UpdateControls();

        // Assumes CreateControls has run; the caption is dereferenced without a check. An empty or
        // null text hides it.
        CaptionControl.Visible = !String.IsNullOrEmpty(CaptionControl.Text);
    }

    public override void Clean()
    {
        if (CaptionControl != null)
        {
            // The caption goes back to the pool before base cleanup, and the reference is dropped
            // so later accessors see no caption.
            PoolManager.Instance.AddControl(CaptionControl);
        }
        CaptionControl = null;

        base.Clean();
    }
}
