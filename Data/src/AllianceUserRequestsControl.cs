/*
 * Lists the alliance requests of one MessageType and rebuilds the list whenever the server sends
 * request info. CreateControls subscribes to Requests and RequestsInfo and then asks for the list.
 * A Requests update or a declined item triggers another fetch, so the view is always redrawn from
 * a fresh RequestsInfo reply. Clean removes both subscriptions.
 */
using System;
using System.Collections.Generic;
using Braredex.Vikings.Server.API;

public class AllianceUserRequestsControl : DynamicControl
{
    /// <summary>
    /// Only requests of this type are shown; all others in the server list are skipped.
    /// </summary>
    private readonly MessageType _requestsType;
    private Scroll _scroll;
    private MessageBlock _message;

    public AllianceUserRequestsControl(MessageType requestsType) : base(null)
    {
        _requestsType = requestsType;
    }

    public override Point PreferableSize
    {
        get { return new Point(); }
    }

    public override void Clean()
    {
        base.Clean();
        Core.Server.Alliance.Requests -= UserRequestsHandler;
        Core.Server.Alliance.RequestsInfo -= UserRequestsInfoHandler;
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        Core.Server.Alliance.Requests += UserRequestsHandler;
        Core.Server.Alliance.RequestsInfo += UserRequestsInfoHandler;
        GetUserRequests();
    }

    private void GetUserRequests()
    {
        Core.Server.Alliance.GetUserRequests();
    }

    /// <summary>
    /// Rebuilds every child on each call. The layout is a scroll between two 14-unit spacers, or a
    /// "no applications" message when there is nothing to show.
    /// </summary>
    private void UserRequestsInfoHandler(Data.AllianceRequestEventData data)
    {
        CleanChilds();
        if (data.List.Count > 0)
        {
            AddChild(new VBorderSpacingControl(14));
            _scroll = AddChild<Scroll>();
            AddChild(new VBorderSpacingControl(14));
            if (_message != null)
            {
                _message.Clean();
                _message = null;
            }

            // Sorts in place, newest first: comparing y to x gives descending Date order.
            data.List.Sort((Data.AllianceRequestData x, Data.AllianceRequestData y) => y.Date.CompareTo(x.Date));

            foreach (Data.AllianceRequestData item in data.List)
            {
                if (item.Type != _requestsType)
                    continue;

                AllianceRequestItemControl requestItemControl = new AllianceRequestItemControl(item);
                // A declined item triggers a refetch, and the whole list is rebuilt from the new
                // reply.
                requestItemControl.RequestIsDeclined += RequestIsDeclinedHandler;
                _scroll.AddChild(requestItemControl);
            }
        }
        // Shows the empty message when no item of this type was added, even if the server list was
        // not empty.
        if (_scroll == null || _scroll.ChildCount == 0)
        {
            CleanChilds();
            _message = (MessageBlock)AddChild(new MessageBlock(Language.Alliance_PlayerIn_Dialog.NoApplications));
            _message.IsFlexibleHeight = true;
        }
        Update();
    }

    private void UserRequestsHandler(UpdateTypes type, Data.AllianceShortRequestEventData data)
    {
        GetUserRequests();
    }

    private void RequestIsDeclinedHandler()
    {
        GetUserRequests();
    }
}
