/*
 * Shows one system mail as a caption plus a stack of blocks inside a scroll, and passes the
 * navigation block's previous, next and remove clicks on through the base dialog's fire methods,
 * which the system mail tab subscribes to for paging and removal. UpdateMail is the entry point:
 * it sets a fallback caption, sends a mark-read request for unread mail, then AddBlocks clears the
 * scroll and rebuilds it as a day/time block followed by blocks chosen by the mail's subtype,
 * which also picks the caption. UpdateNavigation enables the previous and next buttons according
 * to whether neighbouring mails exist. CreateControls has to run before either method, because
 * both use the scroll and navigation block it creates.
 */
using System;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using Data;


/// <summary>
/// Detail view for a system mail; the blocks shown are chosen by System.SubType.
/// </summary>
public class SystemMailDialog : MailDialog
{
    /// <summary>
    /// Holds every content block of the open mail; AddBlocks empties and refills it on each update,
    /// and DetailsChangedHandler walks its children to set their visibility.
    /// </summary>
    private Scroll _scroll;

    /// <summary>
    /// Previous, next and remove buttons; it is only assigned in CreateControls, so
    /// UpdateNavigation depends on that having run.
    /// </summary>
    private ReportMailNavigationBlock _nav;

    public SystemMailDialog() : base("EmptyControl")
    {
    }

    /// <summary>
    /// The as-cast gives null when MailData is not a ReportMailData; UpdateMail and AddBlocks read
    /// members of it directly, so the dialog expects its mail data to be a ReportMailData.
    /// </summary>
    private ReportMailData Mail
    {
        get
        {
            return MailData as ReportMailData;
        }
    }

    public override void UpdateMail()
    {
        // Caption first holds user name and key; AddBlocks replaces it for most subtypes.
        PanelCaption = String.Format("{0} (key: {1})", DataHelper.GetUserName(MailData.User), Mail.Key);

        // Only unread mail sends a mark-read request, so reopening does not repeat it.
        if (Mail.Unread)
        {
            // The request names the system mail group and the mail's key; the Unread flag itself
            // is not changed by this method.
            Core.Server.Mail.MarkRead(MailGroup.System, Mail.Key);
        }

        // Runs last so that a subtype-specific caption set in AddBlocks overwrites the user-name
        // caption above.
        AddBlocks();
    }

    /// <summary>
    /// The content tab calls this every frame with the list neighbours of the open mail; a null
    /// neighbour disables its button, so on the first mail in the list prev is null and the
    /// previous button is off.
    /// </summary>
    public override void UpdateNavigation(MailData prev, MailData next)
    {
        _nav.IsPrevEnabled = !(prev == null);
        _nav.IsNextEnabled = !(next == null);
    }

    //
    // Protected members
    //
    protected override void CreateControls()
    {
        base.CreateControls();

        // Children are added in this order: spacing, scroll, navigation block, spacing.
        AddChild(new SpacingControl(0, 11));

        _scroll = AddChild<Scroll>();

        // The remove button is labelled with the localized delete-letter text, and the block's
        // three click events are wired to the private handlers at the end of this class.
        AddChild(_nav = new ReportMailNavigationBlock() { DeleteString = Language.Common.DeleteLetter });
        _nav.PrevClicked += this.PrevClickedHandler;
        _nav.NextClicked += this.NextClickedHandler;
        _nav.RemoveClicked += this.RemoveClickedHandler;

        AddChild(new SpacingControl(0, 12));
    }

    //
    // Private members
    //

    private void AddBlocks()
    {
        // Updates are locked while blocks are rebuilt and released after visibility is set.
        LockUpdate();
       
        // The dialog instance is reused for each mail, so blocks from the previously shown mail
        // must be removed before new ones are added.
        _scroll.CleanChilds();

        // The day/time block is always first, whatever the subtype.
        _scroll.AddChild(new DayTimeSystemMailControl());

        // Only the competition cases assign this, and they use it to index the title table.
        int mailType = 0;

        // Both log lines write the current subtype next to UserLeftAlliance, once as integers and
        // once as names; they have no effect on the layout.
        Core.Log(((int)Mail.System.SubType).ToString() + " = " + ((int)SystemMailType.UserLeftAlliance).ToString());
        Core.Log(Mail.System.SubType.ToString() + " = " + SystemMailType.UserLeftAlliance.ToString());

        // Captions come either from a named dialog string or from the Title table indexed by a
        // subtype value; CommonSystemMail, SellEvent, AllyConquestWarningA and any subtype not
        // listed keep the user-name caption, and an unlisted subtype gets only the day/time block.
        switch (Mail.System.SubType)
        {
            case SystemMailType.UserLeftAlliance:
                PanelCaption = Language.MailMoreDetailed_Dialogs.WinName_YourPositionInClanBeenChanged;
                _scroll.AddChild(new ItemRecieveSystemMailControl());
                _scroll.AddChild(new AllianceInfoSystemMailControl());
                break;
            case SystemMailType.RecruitRejected:
                PanelCaption = Language.MailMoreDetailed_Dialogs.WinName_RequestDenied;
                _scroll.AddChild(new InfoSystemMailControl(null));
                _scroll.AddChild(new AllianceInfoSystemMailControl());
                break;
            case SystemMailType.RecruitAccepted:
                // The subtype's integer value is the index into Title, so the table needs an entry
                // at that position.
                PanelCaption = Language.Types_Of_System_Messages.Title[(int)Mail.System.SubType];
                _scroll.AddChild(new InfoSystemMailControl(null));
                _scroll.AddChild(new AllianceInfoSystemMailControl());                
                break;
            case SystemMailType.ExcludeFromAlliance:
                PanelCaption = Language.MailMoreDetailed_Dialogs.WinName_YouLeftClan;
                _scroll.AddChild(new InfoSystemMailControl(null));
                _scroll.AddChild(new AllianceInfoSystemMailControl());
                break;
            // This subtype adds no blocks beyond the day/time block.
            case SystemMailType.AllyConquestWarningA:
                break;
            case SystemMailType.InformProgressFinish:
                PanelCaption = Language.Types_Of_System_Messages.Title[(int)Mail.System.SubType];
                _scroll.AddChild(new InfoSystemMailControl(null));
                _scroll.AddChild(new AllianceInfoSystemMailControl());
                break;
            case SystemMailType.ManifestoAnnouncement:
                PanelCaption = Language.MailMoreDetailed_Dialogs.WinName_MessageToAllClanParticipants;
                _scroll.AddChild(new InfoDetalSystemMailControl());
                _scroll.AddChild(new UserInfoSystemMailControl());
                break;
            case SystemMailType.InviteOfClanLeader:
                PanelCaption = Language.MailMoreDetailed_Dialogs.WinName_ChosenNewLeaderOfClan;
                _scroll.AddChild(new InfoSystemMailControl(null));
                _scroll.AddChild(new UserInfoSystemMailControl());
                break;
            case SystemMailType.CommonSystemMail:
                _scroll.AddChild(new InfoSystemMailControl(null));
                break;
            case SystemMailType.RecruitConnect:
                PanelCaption = Language.MailMoreDetailed_Dialogs.WinName_PlayerJoinedClan;
                _scroll.AddChild(new InfoSystemMailControl(null));
                _scroll.AddChild(new UserInfoSystemMailControl());
                break;
            case SystemMailType.RecruitRefused:
                PanelCaption = Language.MailMoreDetailed_Dialogs.WinName_PlayerLeftClan;
                _scroll.AddChild(new InfoSystemMailControl(null));
                _scroll.AddChild(new UserInfoSystemMailControl());
                break;
            case SystemMailType.InvitationRefused:
                PanelCaption = Language.MailMoreDetailed_Dialogs.WinName_InvitationBeenDenied;
                _scroll.AddChild(new InfoSystemMailControl(null));
                _scroll.AddChild(new UserInfoSystemMailControl());
                break;
            case SystemMailType.NewInformation:
                PanelCaption = Language.MailMoreDetailed_Dialogs.WinName_NewPostOnClanWall;
                _scroll.AddChild(new InfoViewSystemMailControl());
                _scroll.AddChild(new UserInfoSystemMailControl());
                break;
            case SystemMailType.SellEvent:
                // No caption is set here, so this subtype keeps the user-name and key caption.
                _scroll.AddChild(new InfoCaptionSystemMailControl(null));
                break;
            case SystemMailType.DeleteAlliance:
                // Uses fixed title index 5 rather than the subtype value.
                PanelCaption = Language.Types_Of_System_Messages.Title[5];
                _scroll.AddChild(new InfoSystemMailControl(null));
                _scroll.AddChild(new AllianceInfoSystemMailControl());
                break;
            case SystemMailType.AllianceTransformation:
                // Uses fixed title index 7 rather than the subtype value.
                PanelCaption = Language.Types_Of_System_Messages.Title[7];
                _scroll.AddChild(new AcceptSystemMailControl());
                _scroll.AddChild(new AllianceInfoSystemMailControl());                
                break;
            case SystemMailType.CompetitionRewardedUser:
                mailType = (int)SystemMailType.CompetitionRewardedUser;
                // The title is replaced only when a localized string exists; otherwise the
                // user/key caption stays.
                if (Language.Types_Of_System_Messages.Title[mailType] != null)
                    PanelCaption = Language.Types_Of_System_Messages.Title[mailType];

                _scroll.AddChild(new InfoSystemMailControl(null));
                // AddChild returns the block it adds, so the award items below are nested inside
                // the awards list block rather than added to the scroll.
                var awardsControl = _scroll.AddChild(new CompetitionAwardsListShortControl());
                // Unlike the other competition subtypes, Presents is not null-checked here.
                foreach (var awardItemData in Mail.System.CompetitionMessage.Presents.List)
                {
                    awardsControl.AddChild(new CompetitionAwardsListItemControl(awardItemData, true));
                }
                break;
            case SystemMailType.CompetitionRewardedTop1:
                mailType = (int)SystemMailType.CompetitionRewardedTop1;
                if (Language.Types_Of_System_Messages.Title[mailType] != null)
                    PanelCaption = Language.Types_Of_System_Messages.Title[mailType];

                // The two Top1 subtypes add a competition image block built from the message's
                // ImageURL ahead of the info block; the two user subtypes do not.
                _scroll.AddChild(new SystemCompetitionInfoControl(Mail.System.CompetitionMessage.ImageURL));
                _scroll.AddChild(new InfoSystemMailControl(null));
                // The awards list block is only added when presents exist, so a mail with no
                // presents shows no empty list.
                if (Mail.System.CompetitionMessage.Presents != null)
                {
                    var awardsControl2 = _scroll.AddChild(new CompetitionAwardsListShortControl());
                    foreach (var awardItemData in Mail.System.CompetitionMessage.Presents.List)
                    {
                        awardsControl2.AddChild(new CompetitionAwardsListItemControl(awardItemData, true));
                    }
                }
                break;
            case SystemMailType.CompetitionMissedTop1:
                mailType = (int)SystemMailType.CompetitionMissedTop1;
                if (Language.Types_Of_System_Messages.Title[mailType] != null)
                    PanelCaption = Language.Types_Of_System_Messages.Title[mailType];
                _scroll.AddChild(new SystemCompetitionInfoControl(Mail.System.CompetitionMessage.ImageURL));
                _scroll.AddChild(new InfoSystemMailControl(null));
                if (Mail.System.CompetitionMessage.Presents != null)
                {
                    var awardsControl3 = _scroll.AddChild(new CompetitionAwardsListShortControl());
                    foreach (var awardItemData in Mail.System.CompetitionMessage.Presents.List)
                    {
                        awardsControl3.AddChild(new CompetitionAwardsListItemControl(awardItemData, true));
                    }
                }
                break;
            case SystemMailType.CompetitionMissedUser:
                mailType = (int)SystemMailType.CompetitionMissedUser;
                if (Language.Types_Of_System_Messages.Title[mailType] != null)
                    PanelCaption = Language.Types_Of_System_Messages.Title[mailType];
                _scroll.AddChild(new InfoSystemMailControl(null));
                if (Mail.System.CompetitionMessage.Presents != null)
                {
                    var awardsControl4 = _scroll.AddChild(new CompetitionAwardsListShortControl());
                    foreach (var awardItemData in Mail.System.CompetitionMessage.Presents.List)
                    {
                        awardsControl4.AddChild(new CompetitionAwardsListItemControl(awardItemData, true));
                    }
                }
                break;
            case SystemMailType.StrongholdsOpened:
                PanelCaption = Language.Types_Of_System_Messages.Title[(int)Mail.System.SubType];
                _scroll.AddChild(new WonderInfoSystemMailControl());
                break;
            case SystemMailType.StrongholdOpened:
                PanelCaption = Language.Types_Of_System_Messages.Title[(int)Mail.System.SubType];
                _scroll.AddChild(new WonderInfoSystemMailControl());
                break;
            case SystemMailType.StrongholdStateChanged:
                PanelCaption = Language.Types_Of_System_Messages.Title[(int)Mail.System.SubType];
                _scroll.AddChild(new WonderInfoSystemMailControl());
                break;
            case SystemMailType.PlaceOfPowerComplete:
                PanelCaption = Language.Types_Of_System_Messages.Title[(int)Mail.System.SubType];
                _scroll.AddChild(new WonderInfoSystemMailControl());
                // The returned captioned block receives the silver bonus item, so the bonus is
                // shown under the Levy caption.
                var silverBaseBlock = _scroll.AddChild(new BonusListCaptionSystemMailControl { Caption = Language.MailMoreDetailed_Dialogs.Levy });
                // The silver bonus is shown as a resource present of the silver resource type.
                silverBaseBlock.AddChild(new CompetitionAwardsListItemControl(Mail.System.SilverBonus, PresentType.Resource, ResourceType.Silver, false, true));
                break;
            case SystemMailType.PlaceOfPowerSuccess:
                PanelCaption = Language.Types_Of_System_Messages.Title[(int)Mail.System.SubType];
                _scroll.AddChild(new WonderInfoSystemMailControl());
                _scroll.AddChild(new InfoCaptionSystemMailControl(null));
                break;
            case SystemMailType.SetDignitiesInfo:
                PanelCaption = Language.Types_Of_System_Messages.Title[(int)Mail.System.SubType];
                _scroll.AddChild(new WonderInfoSystemMailControl());
                // The Reward block lists the valor bonus as a place-of-power valor present first,
                // then the silver bonus as a silver resource.
                var decorationsBlock = _scroll.AddChild(new BonusListCaptionSystemMailControl { Caption = Language.MailMoreDetailed_Dialogs.Reward });
                decorationsBlock.AddChild(new CompetitionAwardsListItemControl(Mail.System.ValorBonus, PresentType.PlaceOfPowerValor, ResourceType.None, true, true));
                decorationsBlock.AddChild(new CompetitionAwardsListItemControl(Mail.System.SilverBonus, PresentType.Resource, ResourceType.Silver, true, true));
                break;
        }

        // Hides everything after a ReportMailDetails block; with none, nothing is hidden.
        DetailsChangedHandler(false);

        // Releases the lock taken at the start of AddBlocks; because the lock was still held,
        // DetailsChangedHandler took none of its own.
        LockUpdate(false);
    }

    /// <summary>
    /// Sets visibility of all scroll children after the first ReportMailDetails.
    /// </summary>
    private void DetailsChangedHandler(bool visible)
    {
        // Only takes and releases the update lock when no caller already holds it, so nested calls
        // do not unlock early.
        bool removeRowHeightSpacingIsCreated = IsUpdateLocked;
        if (!removeRowHeightSpacingIsCreated)
            LockUpdate();

        // Every child up to and including the first ReportMailDetails is skipped; each later child
        // gets the given visibility, so children [day/time, details, A, B] with false hide A and
        // B.
        bool isDetailsItemVisited = false;
        for (var i = 0; i < _scroll.ChildCount; i++)
        {
            var child = _scroll.GetChild(i);
            if (!isDetailsItemVisited)
            {
                // Only the first ReportMailDetails flips the flag; any later one is treated like
                // any other child and has its visibility set.
                if (child is ReportMailDetails)
                    isDetailsItemVisited = true;
                continue;
            }

            child.Visible = visible;
        }

        if (!removeRowHeightSpacingIsCreated)
            LockUpdate(false);
    }

    /// <summary>
    /// These three handlers only re-raise the navigation block's clicks as the dialog's own events,
    /// which the system mail tab handles by paging or removing.
    /// </summary>
    private void PrevClickedHandler()
    {
        FirePrevClicked();
    }

    private void NextClickedHandler()
    {
        FireNextClicked();
    }

    private void RemoveClickedHandler()
    {
        FireRemoveClicked();
    }
}
