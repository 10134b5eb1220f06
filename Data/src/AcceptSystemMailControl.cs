/*
 * Shows a clan invitation from a system mail and lets the user accept or decline it.
 * CreateControls builds the invitation text, turns both buttons off and asks the server for the
 * user's pending requests. RequestsRecieved then starts an alliance info lookup, and either
 * AllianceInfoHandler or ErrorHandler (for error 1037) sets the final button and caption state.
 * Each server handler removes itself when it runs, so each one reacts to a single reply. The flags
 * "hasNotRequest" and "AllianceNotExists" go into Data, and AllianceInfoSystemMailControl reads
 * the "AllianceNotExists" key as well.
 */
using System;
using UnityEngine;
using EZData;
using Data;
using Braredex.Vikings.Server.API;

public class AcceptSystemMailControl : SystemCommonBlock
{
    private readonly Property<string> _privateInviteCaptionProperty = new Property<string>();
    private readonly Property<bool> _privateAcceptEnabledProperty = new Property<bool>();
    private readonly Property<bool> _privateDeclineEnabledProperty = new Property<bool>();
    private readonly Property<string> _privateAcceptedCaptionProperty = new Property<string>();
    private readonly Property<bool> _privateAcceptedCaptionVisibleProperty = new Property<bool>();

    public AcceptSystemMailControl()
        : base("AcceptBlock")
    {
    }

    public Property<string> InviteCaptionProperty
    {
        get { return _privateInviteCaptionProperty; }
    }

    public string InviteCaption
    {
        get { return InviteCaptionProperty.GetValue(); }
        set { InviteCaptionProperty.SetValue(value); }
    }

    public Property<bool> AcceptEnabledProperty
    {
        get { return _privateAcceptEnabledProperty; }
    }

    public bool AcceptEnabled
    {
        get { return AcceptEnabledProperty.GetValue(); }
        set { AcceptEnabledProperty.SetValue(value); }
    }

    public Property<bool> DeclineEnabledProperty
    {
        get { return _privateDeclineEnabledProperty; }
    }

    public bool DeclineEnabled
    {
        get { return DeclineEnabledProperty.GetValue(); }
        set { DeclineEnabledProperty.SetValue(value); }
    }

    public Property<string> AcceptedCaptionProperty
    {
        get { return _privateAcceptedCaptionProperty; }
    }

    public string AcceptedCaption
    {
        get { return AcceptedCaptionProperty.GetValue(); }
        set { AcceptedCaptionProperty.SetValue(value); }
    }

    public Property<bool> AcceptedCaptionVisibleProperty
    {
        get { return _privateAcceptedCaptionVisibleProperty; }
    }

    public bool AcceptedCaptionVisible
    {
        get { return AcceptedCaptionVisibleProperty.GetValue(); }
        set { AcceptedCaptionVisibleProperty.SetValue(value); }
    }
    
    public override Point PreferableSize
    {
        get { return new Point(768, 230); }
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        // The alliance appears on its own line as tag in brackets plus name; for example, tag ABC
        // and name Wolves give "[ABC] Wolves" inside the localized sentence's placeholder.
        InviteCaption = " [DCA563]" + String.Format(Language.MailMoreDetailed_Dialogs.YouAreInvitedToJoinClan, "\n[FFBD30]" + "[" + Alliance.Tag + "] " + Alliance.Name + "[-]\n") + "[-] ";

        // The handler is attached before the request is sent, so a quick reply cannot arrive
        // unheard.
        Core.Server.Alliance.RequestsInfo += RequestsRecieved;

        Core.Server.Alliance.GetUserRequests();

        AcceptedCaption = Language.MailMoreDetailed_Dialogs.YouAreAlreadyInThisClan;

        
        // Both buttons stay off until AllianceInfoHandler confirms that the alliance exists and
        // that the request is still pending.
        AcceptedCaptionVisible = false;
        AcceptEnabled = false;
        DeclineEnabled = false;
    }

    public void AcceptClick()
    {
        // An Id above zero counts as real membership; in that case only a warning naming the
        // current clan is shown, and the request is left untouched.
        if (Core.Game.User.Alliance != null && Core.Game.User.Alliance.Id > 0)
        {
            PanelManager.OpenAlertDialog(Language.Message.Warnings,
                String.Format(Language.Message.YouCantBeInSeveralClansAtTheSameTimeToJoinThisClanYouHaveToLeave, "[" + Core.Game.User.Alliance.Tag + "] " + Core.Game.User.Alliance.Name),
                PanelManager.Back, Language.Common.Close, null, null, false);

            return;
        }

        Core.Server.Alliance.ConfirmRequestToUser(System.RequestKey);

        // Both buttons are turned off so a second click cannot send the answer again, and the
        // accepted caption is shown instead.
        AcceptEnabled = DeclineEnabled = false;
        AcceptedCaptionVisible = true;

        PanelManager.Back();
    }

    /// <summary>
    /// Unlike accepting, declining does not check the user's current clan.
    /// </summary>
    public void DeclineClick()
    {
        Core.Server.Alliance.DeclineRequestToUser(System.RequestKey);

        AcceptEnabled = DeclineEnabled = false;
        AcceptedCaptionVisible = true;

        PanelManager.Back();
    }

    private void RequestsRecieved(AllianceRequestEventData allianceRequestEventData)
    {
        Core.Server.Alliance.RequestsInfo -= RequestsRecieved;

        requestAlliance();
        
        // If the mail's request key is not among the pending requests, "hasNotRequest" is set;
        // AllianceInfoHandler later reads this flag to keep the buttons locked.
        if (!allianceRequestEventData.List.Exists(req => req.Key == System.RequestKey))
        {
            Data.Set("hasNotRequest", true);
            return;
        }
    }

    private void requestAlliance()
    {
        // Code 1037 stays in WarningsToIgnore only while this lookup is open; whichever handler
        // runs takes it out again.
        Core.Game.WarningsToIgnore.Add(1037);

        Core.Server.Error.Error += ErrorHandler;
        Core.Server.Alliance.AllianceInfo += AllianceInfoHandler;

        Core.Game.AllianceManager.GetAllianceInfo(Alliance.Id);
    }

    private void ErrorHandler(int err)
    {
        // Other error codes leave both subscriptions in place, so the lookup stays open.
        if (err != 1037)
        {
            return;
        }

        Core.Game.WarningsToIgnore.Remove(1037);
        Core.Server.Error.Error -= ErrorHandler;
        Core.Server.Alliance.AllianceInfo -= AllianceInfoHandler;

        AcceptedCaptionVisible = false;
        AcceptEnabled = false;
        DeclineEnabled = false;
        Data.Set("AllianceNotExists", true);
        // Parent.Update lets sibling blocks pick up the new "AllianceNotExists" flag.
        Parent.Update();
    }

    private void AllianceInfoHandler(AllianceData alliance)
    {
        Core.Game.WarningsToIgnore.Remove(1037);
        Core.Server.Error.Error -= ErrorHandler;
        Core.Server.Alliance.AllianceInfo -= AllianceInfoHandler;

        Data.Set("AllianceNotExists", false);
        AcceptEnabled = true;
        DeclineEnabled = true;
        AcceptedCaptionVisible = false;

        // A request that is no longer pending overrides the enabled state just set, and shows the
        // caption instead of the buttons.
        if (Data.Get<bool>("hasNotRequest"))
        {
            AcceptEnabled = false;
            DeclineEnabled = false;
            AcceptedCaptionVisible = true;
        }
    }
}
