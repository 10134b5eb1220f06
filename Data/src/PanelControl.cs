/*
 * Keeps one panel shown at a time through the static CurrentPanel, and showing a panel hides the
 * previous one. Each show or hide recomputes the static input-block flag from the current panel's
 * BlockInputController and raises the static PanelShowed or PanelHided event.
 */
using System;

using EZData;

public class PanelControl : Control
{

    public static PanelControl CurrentPanel = null;

    public static event EventHandler<PanelControlEventArgs> PanelShowed;
    public static event EventHandler<PanelControlEventArgs> PanelHided;
    
    public bool BlockInputController { get; protected set; }
    public static bool IsInputControllerBlocked { get; private set; }

    public static void CloseAllPanels()
    {
        if (CurrentPanel != null)
        {
            // Hiding runs Hided, which clears CurrentPanel; the explicit reset below also covers a
            // current panel whose Visible was already false.
            CurrentPanel.Visible = false;
        }

        CurrentPanel = null;
        UpdateBlocks();

    }

    protected override void Showed()
    {
        base.Showed();

        PanelControl previous = CurrentPanel;
        // CurrentPanel is set before the previous panel is hidden, so that panel's Hided sees it
        // is no longer current and leaves the new one in place.
        CurrentPanel = this;
        if (previous != null)
        {
            previous.Visible = false;
        }

        UpdateBlocks();

        if (PanelShowed != null) {
            PanelShowed(this, new PanelControlEventArgs(this));
        }
    }


    protected override void Hided()
    {
        base.Hided();
        if (CurrentPanel == this)
        {
            CurrentPanel = null;
        }

        UpdateBlocks();

        if (PanelHided != null) {
            PanelHided(this, new PanelControlEventArgs(this));
        }
    }

    

    private static void UpdateBlocks()
    {
        // When no panel is open, input is not blocked.
        if (CurrentPanel == null)
        {
            IsInputControllerBlocked = false;
            return;
        }

        IsInputControllerBlocked = CurrentPanel.BlockInputController;
    }

}
