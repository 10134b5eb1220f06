using Data;
using UnityEngine;

/// <summary>
/// Class AllianceBattleMailDetails.
/// Implements the <see cref="MailDialog" />
/// </summary>
public class AllianceBattleMailDetails : MailDialog
{
    /// <summary>
    /// The _scroll
    /// </summary>
    private Scroll _scroll;
    /// <summary>
    /// The _nav
    /// </summary>
    private ReportMailNavigationBlock _nav;
    /// <summary>
	/// The report
	/// </summary>
	private readonly ReportMailData _report;
    /// <summary>
    /// The details information
    /// </summary>
    private ReportMailDetailsInformation _detailsInformation;

    /// <summary>
    /// Initializes a new instance of the <see cref="AllianceBattleMailDetails"/> class.
    /// </summary>
    /// <param name="report">The report.</param>
    public AllianceBattleMailDetails(ReportMailData report) : base("EmptyControl")
    {
        IsFlexibleWidth = IsFlexibleHeight = true;
        _report = report;
    }

    /// <summary>
	/// Updates the navigation.
	/// </summary>
	/// <param name="prev">The previous.</param>
	/// <param name="next">The next.</param>
	public override void UpdateNavigation(MailData prev, MailData next)
	{
	    // Each button is enabled only when a neighbouring report exists; the panel calls this
	    // every frame.
	    _nav.IsPrevEnabled = prev != null;
	    _nav.IsNextEnabled = next != null;
	}

    /// <summary>
	/// Creates the controls.
	/// </summary>
	protected override void CreateControls()
    {
        base.CreateControls();

        var bg = AddChild<BackgroundControl>();
        bg.AddChild(new VBorderSpacingControl(14));

        _scroll = bg.AddChild<Scroll>();

        _nav = bg.AddChild<ReportMailNavigationBlock>();
        _nav.RemoveIsDisabled = true;
        _nav.PrevClicked += PrevClickedHandler;
        _nav.NextClicked += NextClickedHandler;

        bg.AddChild(new VBottomBorderSpacingControl(12));

        // The report is stored in Data before ShowMailReport builds the report view.
        Data.Set("mail", _report);
        var panelData = PanelManager.ShowMailReport(_scroll, _report);
        // If no report panel is returned, the details toggle is never connected.
        if(panelData == null)
        {
            return;
        }

        panelData.DetailsSwitcher.StateChanged += DetailsChangedHandler;
        _detailsInformation = panelData.Details;
    }

    /// <summary>
	/// Detailses the changed handler.
	/// </summary>
	/// <param name="visible">if set to <c>true</c> [visible].</param>
	private void DetailsChangedHandler(bool visible)
    {
        // If an outer caller already locked updates, it keeps the lock, so only a lock taken here
        // is released here.
        bool isWasLocked = IsUpdateLocked;

        if(!isWasLocked)
        {
            LockUpdate(true);
        }

        _detailsInformation.Toggle();

        if(!isWasLocked)
        {
            LockUpdate(false);
        }
    }

    /// <summary>
	/// Prevs the clicked handler.
	/// </summary>
	private void PrevClickedHandler()
    {
        FirePrevClicked();
    }

    /// <summary>
	/// Nexts the clicked handler.
	/// </summary>
	private void NextClickedHandler()
    {
        FireNextClicked();
    }
}
