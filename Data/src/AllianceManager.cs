/*
 * Keeps the player's alliance state on User in step with server pushes and re-raises each change
 * as an event of this class for the UI. The constructor wires every server alliance event to a
 * handler. Each handler writes the pushed data into User, such as alliance, role, member list and
 * count, market items, help requests, help points and dignity, and then fires the matching event.
 * Help requests, help points and dignity also start and stop timers through AddTimer and
 * RemoveTimer. The public Leave methods run the confirmation dialogs for leaving or disbanding,
 * and only call the server once the player confirms.
 */
using Data;
using System.Collections.Generic;
using static Language;
using Braredex.Vikings.Server.API;

public class AllianceManager : BaseManager
{
    public const int MAX_LOYALTY_POINTS = 1000;
    public const int MAX_VALOR_POINTS = 1000;

    public const int MARKET_HISTORY_PER_PAGE = 70;

    /// <summary>
    /// Carries Add, Remove or Update and is raised only through FireAllianceChanged, after the User
    /// fields have been written, so listeners read the new state.
    /// </summary>
    public event ParameterHandler<UpdateTypes> AllianceChanged;
    public event ParameterHandler<List<int>> AllianceItemsChanged; 
    public event ParameterHandler<AllianceMemberEventData> AllianceMemberChanged;
    public event ParameterHandler<UserData> AllianceMemberRemoved;
    public event EmptyHandler RequestsChanged;
    public event ParameterHandler<string> GerbSelected;
    public event ParameterHandler<AllianceData> EnemyAllianceInfo;
    public event EmptyHandler AllianceHelpRequestsChanged;
    public event EmptyHandler UserHelpRequestsChanged;
    public event EmptyHandler HelpPointsChanged;
    public event ParameterHandler<AllianceMarketHistoryEventData> AllianceMarketHistoryAdd;

    /// <summary>
    /// Every handler is attached here, so pushes are mirrored into User from construction on; the
    /// handlers read and write User and expect it to exist.
    /// </summary>
    public AllianceManager()
    {
        Core.Server.Alliance.AllianceAdded += AllianceAddHandler;
        Core.Server.Alliance.AllianceRemoved += AllianceRemovedHandler;
        Core.Server.Alliance.AllianceMemberList += AllianceMemberListHandler;
        Core.Server.Alliance.AllianceMemberUpdate += AllianceMemberUpdateHandler;
        Core.Server.Alliance.AllianceInfo += AllianceInfoHandler;
        Core.Server.Alliance.AllianceUpdate += AllianceUpdateHandler;
        Core.Server.Alliance.AllianceMemberRemoved += AllianceMemberRemovedHandler;

        Core.Server.Alliance.Requests += RequestsHandler;

        Core.Server.Alliance.ValourPointsChanged += ValourPointsChangedHandler;

        Core.Server.Alliance.AllianceItemsUpdateChanged += AllianceItemsUpdateHandler;
        Core.Server.Alliance.AllianceMarketHistoryCount += AllianceMarketHistoryCountHandler;

        Core.Server.Alliance.CurrentUserHelpAdd += CurrentUserHelpAddHandler;
        Core.Server.Alliance.CurrentUserHelpDel += CurrentUserHelpDelHandler;

        Core.Server.Alliance.AllianceHelpAdd += AllianceHelpAddHandler;
        Core.Server.Alliance.AllianceHelpDel += AllianceHelpDelHandler;
        Core.Server.Alliance.AllianceHelpUpd += AllianceHelpUpdHandler;
        Core.Server.Alliance.AllianceHelpPointsUpd += AllianceHelpPointsUpdHandler;
        Core.Server.Alliance.AllianceMarketHistoryAdd += AllianceMarketHistoryAddHandler;

        Core.Server.Alliance.DignityAdd += DignityAddHandler;
        Core.Server.Alliance.DignityRemove += DignityRemoveHandler;
    }

     /// <summary>
     /// Only one dignity can be held at a time: a second add is logged and dropped, and the
     /// existing assignment and its timer stay in place.
     /// </summary>
     void DignityAddHandler(DignityInfoData dignity)
    {
        if (User.AssignedDignity != null)
        {
            Core.LogError(string.Format("Dignity id:{0} already assigned!", User.AssignedDignity.DignityId));
            return;
        }
        User.AssignedDignity = dignity;
        AddTimer(dignity);
    }

    /// <summary>
    /// If nothing is assigned, this only logs; otherwise the timer for the passed dignity is
    /// stopped before the slot is cleared.
    /// </summary>
    void DignityRemoveHandler(DignityInfoData dignity)
    {
        if (User.AssignedDignity == null)
        {
            Core.LogError(string.Format("There is no assigned dignity whith id:{0}!", dignity.DignityId));
            return;
        }
        RemoveTimer(dignity);
        User.AssignedDignity = null;
    }

    void AllianceMarketHistoryAddHandler(AllianceMarketHistoryEventData v)
    {
        if (AllianceMarketHistoryAdd != null)
        {
            AllianceMarketHistoryAdd(v);
        }
    }

    /// <summary>
    /// Stores the count only and raises no event.
    /// </summary>
    void AllianceMarketHistoryCountHandler(int v)
    {
        User.AllianceMarketHistoryCount = v;
    }


    /// <summary>
    /// Items already known are updated in place, so references to them held elsewhere stay valid;
    /// unknown ids are inserted. The id list holds every pushed item, new or updated, in push
    /// order. An empty push still raises the event with an empty list.
    /// </summary>
    void AllianceItemsUpdateHandler(ItemEventData data)
    {
        List<int> ids = new List<int>();
         
       foreach (var item in data.List)
       {
           if (User.AllianceMarketItems.ContainsKey(item.Id))
           {
               User.AllianceMarketItems[item.Id].Update(item);             
           }
           else
           {
               User.AllianceMarketItems[item.Id] = item;
           }

           ids.Add(item.Id);
       }

       if (AllianceItemsChanged != null)
       {
           AllianceItemsChanged(ids);
       }
    }

    /// <summary>
    /// A valour change is reported as a general alliance Update rather than through an event of its
    /// own.
    /// </summary>
    void ValourPointsChangedHandler(int v)
    {
        User.ValourPoints = v;
        FireAllianceChanged(UpdateTypes.Update);
    }

    /// <summary>
    /// Role and member count are copied from the pushed alliance so User stays consistent without
    /// waiting for a member list.
    /// </summary>
    void AllianceAddHandler(AllianceData ally)
    {
        User.Alliance = ally;
        User.AllianceRole = ally.MemberRole;
        User.AllianceMembersCount = ally.MembersCount;
        FireAllianceChanged(UpdateTypes.Add);
    }

    /// <summary>
    /// AllianceChanged listeners run before ClearHelpRequests, so at that moment the old help
    /// requests are still in User.
    /// </summary>
    void AllianceRemovedHandler()
    {
        User.Alliance = null;
        User.AllianceRole = AllianceMemberRoleType.Undefined;
        User.AllianceMembersCount = 0;
        FireAllianceChanged(UpdateTypes.Remove);
        ClearHelpRequests();
    }

    /// <summary>
    /// The stored list is replaced wholesale, and the count is taken from its length, e.g. a
    /// 12-entry list gives 12.
    /// </summary>
    void AllianceMemberListHandler(AllianceMemberEventData data)
    {
        User.AllianceMembers = data;
        User.AllianceMembersCount = User.AllianceMembers.List.Count;
        FireAllianceChanged(UpdateTypes.Update);
    }

    /// <summary>
    /// Listeners get the raw pushed data first; the player's role is then taken from the entry
    /// whose user id matches, and the count is recomputed from the stored member list, not from the
    /// pushed one.
    /// </summary>
    void AllianceMemberUpdateHandler(AllianceMemberEventData data)
    {
        if (AllianceMemberChanged != null)
        {
            AllianceMemberChanged(data);
        }
        data.List.ForEach(delegate(AllianceMemberData member) 
        {
            if (member.User.Id == User.Id)
            {
                User.AllianceRole = member.Role;
            }
        });
        User.AllianceMembersCount = User.AllianceMembers.List.Count;
        FireAllianceChanged(UpdateTypes.Update);
    }

    void AllianceInfoHandler(AllianceData ally)
    {
        // Info for any other alliance, or any info while the player has none, is handed to
        // EnemyAllianceInfo and nothing is stored.
        if (User.Alliance == null || User.Alliance.Id != ally.Id)
        {
            if (EnemyAllianceInfo != null)
            {
                EnemyAllianceInfo(ally);
            }

            return;
        }

        // Unlike AllianceUpdateHandler, this replaces the alliance object and the member list
        // instead of updating in place.
        User.Alliance = ally;
        User.AllianceMembers = ally.Members;
        User.AllianceMembersCount = ally.MembersCount;
        FireAllianceChanged(UpdateTypes.Update);
    }

    void AllianceUpdateHandler(AllianceData ally)
    {
        // With no current alliance there is nothing to update, so the push is dropped without an
        // event.
        if (User.Alliance == null)
        {
            return;
        }

        User.AllianceRole = ally.MemberRole;
        User.Alliance.Update(ally);
        FireAllianceChanged(UpdateTypes.Update);
    }

    /// <summary>
    /// The update type is not used; the whole request set is replaced each time.
    /// </summary>
    void RequestsHandler(UpdateTypes type, AllianceShortRequestEventData data)
    {
        User.Requests = data;
        if (RequestsChanged != null)
        {
            RequestsChanged();
        }
    }

    void FireAllianceChanged(UpdateTypes type)
    {
        if (AllianceChanged != null)
        {
            AllianceChanged(type);
        }
    }

    void CurrentUserHelpAddHandler(AllianceHelpRequestEventData v)
    {
        // Requests are appended with no duplicate check, and the event fires even when the pushed
        // list is empty.
        foreach (AllianceHelpRequestData data in v.List)
        {
            User.UserHelpRequests.Add(data);
        }
        
        if (UserHelpRequestsChanged != null)
        {
            UserHelpRequestsChanged();
        }

    }

    void CurrentUserHelpDelHandler(AllianceHelpRequestData v)
    {
        // Matching is by RequestId only. An unknown id leaves the list alone and raises no event.
        AllianceHelpRequestData data = User.UserHelpRequests.Find( (AllianceHelpRequestData g) => { return g.RequestId == v.RequestId; });
        if (data == null)
            return;

        User.UserHelpRequests.Remove(data);

        if (UserHelpRequestsChanged != null)
        {
            UserHelpRequestsChanged();
        }
    }

    void AllianceHelpAddHandler(AllianceHelpRequestEventData v)
    {
        foreach (AllianceHelpRequestData data in v.List)
        {
            User.AllianceHelpRequests.Add(data);            
            // Each alliance request gets its own timer, which the delete, update and clear paths
            // stop again.
            AddTimer(data); 
        }

        if (AllianceHelpRequestsChanged != null)
        {
            AllianceHelpRequestsChanged();
        }
    }

    void AllianceHelpDelHandler(AllianceHelpRequestEventData v)
    {
        bool changed = false;

        foreach (AllianceHelpRequestData req in v.List)
        {
            AllianceHelpRequestData data = User.AllianceHelpRequests.Find((AllianceHelpRequestData rd) => { return rd.RequestId == req.RequestId; });
            if (data != null)
            {
                // The timer is stopped before the request leaves the list, so no timer outlives
                // its request.
                RemoveTimer(data);
                User.AllianceHelpRequests.Remove(data);
                changed = true;
            }
        }

        // Listeners are told only if at least one pushed id matched a stored request.
        if (changed)
        {
            if (AllianceHelpRequestsChanged != null)
            {
                AllianceHelpRequestsChanged();
            }
        }
    }

    /// <summary>
    /// The timer is stopped for each matched request and started again once its help points are updated.
    /// </summary>
    void AllianceHelpUpdHandler(AllianceHelpRequestEventData v)
    {
        bool changed = false;

        foreach (AllianceHelpRequestData req in v.List)
        {
            AllianceHelpRequestData data = User.AllianceHelpRequests.Find((AllianceHelpRequestData rd) => { return rd.RequestId == req.RequestId; });
            if (data != null)
            {
                RemoveTimer(data);
                // The helper count from the push is applied to the stored request, which keeps its
                // identity for any references held by the UI.
                data.UpdateHelpPoints(req.HelpersCount);
                AddTimer(data);
				changed = true;
            }
        }

        if (changed)
        {
            if (AllianceHelpRequestsChanged != null)
            {
                AllianceHelpRequestsChanged();
            }
        }
    }

    void AllianceHelpPointsUpdHandler(AllianceHelpPointsData v)
    {
        // The previous help points timer is stopped first so only the newest data runs one.
        if (User.HelpPointsData != null)
            RemoveTimer(User.HelpPointsData);

        User.HelpPointsData = v;
        AddTimer(User.HelpPointsData);

        if (HelpPointsChanged != null)
        {
            HelpPointsChanged();
        }
    }

    /// <summary>
    /// Stops every request's timer before emptying the list. The event fires even if the list was
    /// already empty.
    /// </summary>
    void ClearHelpRequests()
    {
        foreach (var request in User.AllianceHelpRequests)
        {
            RemoveTimer(request);
        }
        User.AllianceHelpRequests.Clear();

        if (AllianceHelpRequestsChanged != null)
        {
            AllianceHelpRequestsChanged();
        }
    }

    void AllianceMemberRemovedHandler(UserData user)
    {
        // Removes the first member whose user id matches. The break matters because RemoveAt
        // shifts later entries down.
        for (int i = 0; i < User.AllianceMembers.List.Count; i++)
        {
            if (User.AllianceMembers.List[i].User.Id != user.Id)
            {
                continue;
            }

            User.AllianceMembers.List.RemoveAt(i);
            break;
        }

        // Listeners are told even when no stored member matched.
        if (AllianceMemberRemoved != null)
        {
            AllianceMemberRemoved(user);
        }
    }

    public void GetAllianceInfo(int allianceId)
    {
        // Only sends the request; nothing is stored here.
        Core.Server.Alliance.GetAllianceInfo(allianceId);
    }

    /// <summary>
    /// Just rebroadcasts the chosen emblem name and keeps no state.
    /// </summary>
    public void SelectGerb(string gerb)
    {
        if (GerbSelected != null)
        {
            GerbSelected(gerb);
        }
    }

    public void LeaveAlliance(bool isAlliancePanel = true)
    {
        // Undefined is the role set when the alliance is removed, so a player outside any alliance
        // has nothing to leave.
        if (Core.Game.User.AllianceRole == Braredex.Vikings.Server.API.AllianceMemberRoleType.Undefined)
            return;

        if (Core.Game.User.AllianceRole == Braredex.Vikings.Server.API.AllianceMemberRoleType.Leader)
        {
            LeaveAllianceAsLeader(isAlliancePanel);
        }
        else
        {
            LeaveAllianceAsMember(isAlliancePanel);
        }
    }

    private void LeaveAllianceAsLeader(bool isAlliancePanel)
    {
        // A leader alone in the alliance, count 1 or less, can only disband it. Otherwise power
        // must be handed over first, and Yes opens the change-leader panel, passing the negated
        // flag.
        if (Core.Game.User.AllianceMembersCount <= 1)
        {
            RemoveAllianceFirstStep(isAlliancePanel);
        }
        else
        {
            PanelManager.OpenAlertDialog(Language.Message.Attention, Message.YouCantQuitClanCauseYouAreItsLeaderToBeAbleToLeaveClanYouMustFirstDelegatePowerAnotherClanParticipantChooseNewClanLeader,
                                         () =>
                                         {
                                             PanelManager.Back();
                                             PanelManager.OpenChangeLeaderPanel(!isAlliancePanel);
                                         }, Common.Yes,
                                         PanelManager.Back, Common.Noo);
        }
    }

    private void LeaveAllianceAsMember(bool isAlliancePanel)
    {
        // Outside the alliance panel the player leaves at once with no dialog. Inside it a
        // confirmation comes first, and on Yes all panels are closed.
        if (!isAlliancePanel)
        {
            Core.Server.Alliance.LeaveAlliance();
            SoundManager.Instance.PlaySoundByName("get_out_the_alliance");
        }
        else
        {
            PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.YouSureYouWantToQuitClan,
                                         () =>
                                         {
                                             Core.Server.Alliance.LeaveAlliance();
                                             SoundManager.Instance.PlaySoundByName("get_out_the_alliance");
                                             PanelManager.CloseAll();
                                         }, Common.Yes, PanelManager.Back, Common.Noo);//"Are you sure you want to quit clan?"
        }
    }

    /// <summary>
    /// Disbanding takes two confirmations. Yes here opens the second dialog on top of this one.
    /// </summary>
    private void RemoveAllianceFirstStep(bool isAlliancePanel)
    {

        PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.YouSureYouWantToDisbandClanAllResourcesExpendedOnItsCreationWillBeLost,
                                     () => RemoveAllianceSecondStep(isAlliancePanel), Common.Yes, PanelManager.Back, Common.Noo);//"Are you sure want to dissolve clan? All resources expended on its creation will be lost."
    }


    private void RemoveAllianceSecondStep(bool isAlliancePanel)
    {
        //2nd Confirmation
        PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.YouSureYouWantToDisbandClan, () =>
          {
              // The alliance name is read when the player confirms, not when the first dialog
              // opened.
              Core.Server.Alliance.DeleteAlliance(string.Format(Types_Of_System_Messages.Message[4].ToString(), Core.Game.User.Alliance.Name));
              SoundManager.Instance.PlaySoundByName("alliance_dissolved");

              if (isAlliancePanel) //Close the panel if it's the alliance panel
              {
                  PanelManager.CloseAll();
              }
              else //Otherwise, go back twice (to main menu)
              {
                  PanelManager.Back();
                  PanelManager.Back();
              }
          }, Common.Yes, delegate
          {
              // Two Backs close the second dialog and the first one beneath it.
              PanelManager.Back();
              PanelManager.Back();
          }, Common.Noo);

    }
}
