/// <summary>
/// Names the panel that PanelControl.PanelShowed or PanelHided is about.
/// </summary>
public class PanelControlEventArgs : System.EventArgs
{
    public PanelControlEventArgs(PanelControl panel)
    {
        Panel = panel;
    }

    public PanelControl Panel { get; private set; }
}
