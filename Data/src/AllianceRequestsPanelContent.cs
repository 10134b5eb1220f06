/*
 * Lists the alliance requests of one MessageType in a scroll and keeps the list in step with the
 * server's events. CreateControls subscribes to the info, remove and removed-by events, then asks
 * for the requests. Each info event rebuilds the list, and each remove event drops rows by Key. An
 * empty list is replaced by a "no applications" message. Clean reports how many rows are left to
 * UpdateCounters and then unsubscribes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Data;
using Braredex.Vikings.Server.API;

public class AllianceRequestsPanelContent : AllianceChangeInfoControl
{
    private MessageType _requestType;
    private Scroll _scroll;
    /// <summary>
    /// Maps each request Key to its row so that remove events can find and clean it.
    /// </summary>
    private Dictionary<int, AllianceRequestsControl> _requests;
    public ParameterHandler<int> UpdateCounters;

    public AllianceRequestsPanelContent(MessageType requestType)
        : base("EmptyControlWithBackground")
    {
        _requestType = requestType;
    }

    public override void Clean()
    {
        base.Clean();

        // The count is taken when the content is cleaned, so subscribers get the number still
        // listed.
        if (UpdateCounters != null)
        {
            UpdateCounters(_requests.Count);
        }

        Core.Server.Alliance.RequestsInfo -= RequestsInfoHandler;
        Core.Server.Alliance.RequestsRemove -= RequestsRemoveHandler;
        Core.Server.Alliance.RequestsByRemove -= RequestsByRemoveHandler;
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        IsFlexibleWidth = IsFlexibleHeight = true;

        AddChild(new VBorderSpacingControl(14));
        _scroll = AddChild(new Scroll()) as Scroll;
        AddChild(new VBorderSpacingControl(14));

        _requests = new Dictionary<int, AllianceRequestsControl>();
        
        Core.Server.Alliance.RequestsInfo += RequestsInfoHandler;
        Core.Server.Alliance.RequestsRemove += RequestsRemoveHandler;
        Core.Server.Alliance.RequestsByRemove += RequestsByRemoveHandler;

        Core.Server.Alliance.GetAllianceRequests();
    }

    private void AddRequests(AllianceRequestEventData allianceRequestData)
    {
        // Clears every child, including a previous "no applications" block, and adds new spacers
        // and a new scroll, because AddMessage may have removed the old scroll.
        CleanChilds();
        AddChild(new VBorderSpacingControl(14));
        _scroll = AddChild(new Scroll()) as Scroll;
        AddChild(new VBorderSpacingControl(14));
        _scroll.CleanChilds();
        _scroll.ResetPosition(new UnityEngine.Vector2(0, 0));
        _requests.Clear();

        foreach (var request in allianceRequestData.List)
        {
            if (request.Type == _requestType)
            {
                var control = new AllianceRequestsControl(request);

				// Keys must be unique among requests of this type, because Dictionary.Add throws
				// on a duplicate.
				_requests.Add(request.Key, control);
                _scroll.AddChild(control);
            }
        }

        if (_scroll.ChildCount == 0)
        {
            AddMessage();
        }

        Update();
        Parent.Update();
    }

    private void RemoveRequests(AllianceRequestEventData data)
    {
        if (_requests == null)
        {
            return;
        }

        // Keys that are not listed here, for example requests of the other type, are skipped.
        data.List.ForEach(request =>
            {
                if (_requests.ContainsKey(request.Key))
                {
                    _requests[request.Key].Clean();
                    _requests.Remove(request.Key);
                }
            });

        // ChildCount is checked only after the matching rows have been cleaned, so removing the
        // last row switches to the message.
        if (_scroll.ChildCount == 0)
        {
            AddMessage();
        }

        Update();
        Parent.Update();
    }

    private void AddMessage()
    {
        // Replaces the scroll and spacers with a single block that stretches to fill the height.
        CleanChilds();

        var control = AddChild(new MessageBlock(Language.Alliance_PlayerIn_Dialog.NoApplications));
        control.IsFlexibleHeight = true;
    }

    private void RequestsInfoHandler(AllianceRequestEventData allianceRequestData)
    {
        AddRequests(allianceRequestData);
    }

    private void RequestsRemoveHandler(AllianceRequestEventData data)
    {
        RemoveRequests(data);
    }

    private void RequestsByRemoveHandler(AllianceRequestEventData data)
    {
        RemoveRequests(data);
    }
}
