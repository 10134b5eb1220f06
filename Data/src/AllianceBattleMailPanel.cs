using Data;
using static Language;

/// <summary>
/// Class AllianceBattleMailPanel.
/// Implements the <see cref="CaptionPanel" />
/// </summary>
public class AllianceBattleMailPanel : CaptionPanel
{
    /// <summary>
    /// The _list
    /// </summary>
    private AllianceBattleMailList _list;

    /// <summary>
    /// The _details
    /// </summary>
    private AllianceBattleMailDetails _details;

    /// <summary>
    /// The _current
    /// </summary>
    private MailData _current;

    /// <summary>
    /// Initializes a new instance of the <see cref="AllianceBattleMailPanel" /> class.
    /// </summary>
    public AllianceBattleMailPanel()
    {
    }

    /// <summary>
    /// Back this instance.
    /// </summary>
    public override bool Back()
    {
        // While a report is open, Back closes it and shows the list again instead of leaving the
        // panel.
        if(_details == null)
        {
            return base.Back();
        }

        if(CaptionControl != null)
        {
            // Clears the back flag so the caption does not treat this press as leaving the panel.
            CaptionControl.BackWasClicked = false;
        }

        _details.Clean();
        _details = null;
        _list.Visible = true;

        return true;
    }

    /// <summary>
    /// Creates the controls.
    /// </summary>
    protected override void CreateControls()
    {
        base.CreateControls();

        // The panel is kept on close, so its list stays loaded.
        DontCleanPanel = true;
        Caption = Alliance_PlayerIn_BattlesOfClanParticipants_Screen.Win_Name;

        _list = this.AddChild<AllianceBattleMailList>();
        _list.Clicked += ReportClickedHandler;
    }

    /// <summary>
    /// Frames the update.
    /// </summary>
    protected override void FrameUpdate()
    {
        base.FrameUpdate();

        if(_list == null || _details == null || _current == null)
        {
            return;
        }

        // Neighbours are looked up every frame so the buttons follow the list as batches arrive.
        var prev = _list.GetPrev(_current);
        var next = _list.GetNext(_current);

        _details.UpdateNavigation(prev, next);
    }

    /// <summary>
    /// Creates the details.
    /// </summary>
    /// <param name="data">The data.</param>
    private void CreateDetails(MailData data)
    {
        // Prev or next at the end of the list gives null, so the current report stays open.
        if(data == null)
        {
            return;
        }

        _current = data;

        if(_details != null)
        {
            // The old details are unsubscribed and cleaned before new ones are made, so only one
            // is shown and clicks are handled once.
            _details.PrevClicked -= PrevClickedHandler;
            _details.NextClicked -= NextClickedHandler;
            _details.Clean();
        }

        _details = new AllianceBattleMailDetails(_current as Data.ReportMailData);
        _details.PrevClicked += PrevClickedHandler;
        _details.NextClicked += NextClickedHandler;
        AddChild(_details);

        Update();
    }

    /// <summary>
	/// Reports the clicked handler.
	/// </summary>
	/// <param name="reportMailData">The report mail data.</param>
	private void ReportClickedHandler(MailData reportMailData)
    {
        _list.Visible = false;
        CreateDetails(reportMailData);
    }

    /// <summary>
	/// Prevs the clicked handler.
	/// </summary>
	private void PrevClickedHandler()
    {
        if(_list == null || _details == null || _current == null)
        {
            return;
        }

        CreateDetails(_list.GetPrev(_current));
    }

    /// <summary>
	/// Nexts the clicked handler.
	/// </summary>
	private void NextClickedHandler()
    {
        if(_list == null || _details == null || _current == null)
        {
            return;
        }

        CreateDetails(_list.GetNext(_current));
    }
}
