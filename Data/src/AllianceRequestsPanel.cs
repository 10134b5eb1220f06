/*
 * Two captioned panels, one for received join requests and one for sent invitations. Each creates
 * an AllianceRequestsPanelContent filtered to its MessageType. Each passes the content's
 * remaining-request count out through its own UpdateCounters, and stays silent when nothing is
 * subscribed.
 */
using Data;
using EZData;
using Braredex.Vikings.Server.API;

public class AllianceIncomingRequestsPanel : CaptionPanel
{
    /// <summary>
    /// Receives the number of rows the content had when it was cleaned.
    /// </summary>
    public ParameterHandler<int> UpdateCounters;

    protected override void CreateControls()
    {
        base.CreateControls();
        Caption = Language.Alliance_PlayerIn_ApplicationsForMembership_Screen.Win_Name;

	    var content = new AllianceRequestsPanelContent(MessageType.AllianceJoinRequest);

        content.UpdateCounters += UpdateCountersHandler;

        AddChild(content);
    }

    private void UpdateCountersHandler(int count)
    {
        if (UpdateCounters != null)
        {
            UpdateCounters(count);
        }
    }
}

/// <summary>
/// Same as the incoming panel but filtered to AllianceSendRequest.
/// </summary>
public class AllianceOutcomingRequestsPanel : CaptionPanel
{
    public ParameterHandler<int> UpdateCounters;

    protected override void CreateControls()
    {
        base.CreateControls();
        Caption = Language.Alliance_PlayerIn_SentInvitations_Screen.Win_Name;

	    var content = new AllianceRequestsPanelContent(MessageType.AllianceSendRequest);

        content.UpdateCounters += UpdateCountersHandler;

        AddChild(content);
    }

    private void UpdateCountersHandler(int count)
    {
        if (UpdateCounters != null)
        {
            UpdateCounters(count);
        }
    }
}
