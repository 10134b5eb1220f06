/*
 * Shows a research-in-progress notice on a transparent panel: an attention caption whose close
 * button goes back one panel, then the content control.
 */
using static Language;
using UnityEngine;

public class ResearchIsInProcessDialog : DynamicDialog
{
    private ResearchIsInProgressWithSecondResearcher _content;

    public ResearchIsInProcessDialog() : base("EmptyPanelTransparent")
    {
    }

    protected override Transform ContentTransform
    {
        // Children are placed under the prefab's child named "transform" instead of the root.
        get { return Instance.transform.Find("transform"); }
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        var caption = new DialogCaptionControl(width: 570);
        caption.Text = Message.Attention;
        caption.CloseButtonVisible = true;
        caption.CloseClicked += CaptionCloseClickedHandler;
        AddChild(caption);

        DontCleanPanel = true;
        _content = new ResearchIsInProgressWithSecondResearcher();
        AddChild(_content);
    }

    void CaptionCloseClickedHandler()
    {
        PanelManager.Back();
    }
}
