/*
 * Builds a player profile panel from the UserStatistic bound under the "user" key. It shows a
 * scroll of statistic rows in two captioned groups, and when the viewed user is someone other than
 * the current player it adds a row with a clan invite button and a StatsContactBlock. The invite
 * button's visibility is recomputed from the player's alliance role, pending requests, the
 * blacklist and alliance membership. Those recomputations run when the server reports alliance
 * requests or blacklist updates. StatsContactBlock follows contact and blacklist changes through
 * the game managers' events, and both controls remove their subscriptions in Clean.
 */
using System;
using System.Collections.Generic;
using Data;
using EZData;
using Braredex.Vikings.Server.API;
using UnityEngine;

class EnemyPlayerStatsControl : DynamicControl
{
    #region Constructors

    /// <summary>
    /// Index 0 holds the battle group and index 1 the miscellaneous group, and CreateControls reads
    /// exactly these two indices. Every type listed needs an entry in UserStatistic.Statistics and
    /// a label in Statistics_List at its integer value, because EnemyStatisticItem and AddStats
    /// index both directly.
    /// </summary>
    static readonly List<List<StatisticType>> _stats = new List<List<StatisticType>> { new List<StatisticType>{
            StatisticType.Fame,
            StatisticType.BattlesCount,
            StatisticType.BattlesWon,
            StatisticType.BattlesWonAsBusiness,
            StatisticType.BattlesWonAsRaider,
            StatisticType.BattlesWonAsPirate,
            StatisticType.BattlesWonVsPlayers,
            StatisticType.BattlesWonWithMatchingRaceProfile,
            StatisticType.TroopsKilled,
            StatisticType.TroopLossWins,
            StatisticType.CleverFightCount
        }, new List<StatisticType>{
            StatisticType.DaysAreInAlliance,
            StatisticType.DaysAreInGame,
            StatisticType.QuestsFinished,
            StatisticType.ResourcesTotalPillaged,
            StatisticType.ResourcesTotalPillagedAsPirate,
            StatisticType.TradesFinished,
            StatisticType.NewsArticlesPublished,
            StatisticType.NewsArticlesCommented
        } };

    public EnemyPlayerStatsControl() : base("EmptyControlWithBackground")
    {
        IsFlexibleWidth = IsFlexibleHeight = true;
    }

    #endregion

    /// <summary>
    /// Stays null on the player's own profile because CreateControls returns before creating it.
    /// UpdatePrivateButton and Clean check for that.
    /// </summary>
    private CommonButton _inviteButton;
    private Scroll _scroll;
    /// <summary>
    /// Holds only the alliance requests of type RequestToUser, appended by RequestsInfoHandler. It
    /// is created only for other players' profiles, where IsAlreadyInvited scans it.
    /// </summary>
    private List<AllianceRequestData> sendedRequests;

    /// <summary>
    /// The scroll and both statistic groups are built for every profile. The subscriptions, the
    /// invite button and the contact block follow only when the viewed user differs from the
    /// current player.
    /// </summary>
    protected override void CreateControls()
    {
        base.CreateControls();
        AddChild(new VBorderSpacingControl(12));

        _scroll = new Scroll();
        AddChild(_scroll);

        _scroll.AddChild(new StatsMainBlock());

        _scroll.AddChild(new EnemyStatisticCaptionBlock { CaptionText = Language.Information_AboutOtherPlayers_Dialog.StatisticsOfBattles });
        _scroll.AddChild(new VBorderSpacingControl(6));
        AddStats(_stats[0]);
        _scroll.AddChild(new VBorderSpacingControl(6));

        _scroll.AddChild(new EnemyStatisticCaptionBlock { CaptionText = Language.Information_AboutOtherPlayers_Dialog.Misc });
        _scroll.AddChild(new VBorderSpacingControl(6));
        AddStats(_stats[1]);

        // On the own profile the method ends here with extra spacing, so no server events are
        // subscribed and _inviteButton stays null.
        var user = GetData<UserStatistic>("user").User;
        if (user.Id == Core.Game.User.Id)
        {
            AddChild(new VBorderSpacingControl(10));
            return;
        }

        Core.Server.BlackList.BlacklistUpdateEvent += BlacklistUpdateEvent;

        var block = new StatsContactBlock();
        var container = new HorizontalButtonsContainer();
        _inviteButton = new CommonButton("EnemyPlayerPanel/ButtonRed", Language.Common.InviteToClan);
        _inviteButton.Clicked += AskInviteUser;
        container.AddChild(_inviteButton);
        container.AddChild(new SpacingControl(15));
        // Narrows the block's preferred width from the default 470 + 50 = 520 to 470 + 10 = 480 so
        // it fits beside the button in the 768-wide container.
        block.ApplySpacing(10);
        container.AddChild(block);

        // Leaders and commanders first request the alliance's pending requests, and
        // UpdatePrivateButton runs only once RequestsInfoHandler receives the reply. Until then
        // the button keeps whatever state it was created with. Other roles cannot invite, so the
        // button is settled at once.
        sendedRequests = new List<AllianceRequestData>();
        if (Core.Game.User.AllianceRole == AllianceMemberRoleType.Leader || Core.Game.User.AllianceRole == AllianceMemberRoleType.Commander)
        {
            Core.Server.Alliance.RequestsInfo += RequestsInfoHandler;
            Core.Server.Alliance.GetAllianceRequests();
        }
        else
        {
            UpdatePrivateButton();
        }

        this.AddChild(container);
    }

    /// <summary>
    /// Keeps only requests sent to users, so IsAlreadyInvited can tell whether this profile's
    /// player already has one. Each reply appends to the list, so repeated replies can add the same
    /// request again, which the match-any scan in IsAlreadyInvited tolerates.
    /// </summary>
    private void RequestsInfoHandler(AllianceRequestEventData allianceRequestData)
    {
        for (int i = 0; i < allianceRequestData.List.Count; i++)
        {
            var item = allianceRequestData.List[i];
            if (item.Type == MessageType.RequestToUser)
                sendedRequests.Add(item);
        }

        UpdatePrivateButton();
    }

    /// <summary>
    /// Hides the button whenever CanInviteIntoAlliance is false. Otherwise it shows the button,
    /// enabled only when the target's location kingdom equals the kingdom of the current player's
    /// current city.
    /// </summary>
    private void UpdatePrivateButton()
    {
        if (_inviteButton == null)
            return;

        if (!CanInviteIntoAlliance)
        {
            _inviteButton.Visible = false;
            return;
        }

        _inviteButton.Visible = true;
        var user = GetData<UserStatistic>("user").User;
        _inviteButton.Enabled = user.Location.KingdomId == Core.Game.User.CurrentCity.KingdomId;
    }

    /// <summary>
    /// Linear scan over the collected requests comparing target user ids; an empty list means not
    /// invited.
    /// </summary>
    private bool IsAlreadyInvited()
    {
        var user = GetData<UserStatistic>("user").User;
        for (int i = 0; i < sendedRequests.Count; i++)
        {
            if (sendedRequests[i].User.Id == user.Id)
                return true;
        }

        return false;
    }

    /// <summary>
    /// The count variable equals the loop index, so rows alternate shading: the row at count 0 gets
    /// IsLightLine false, count 1 true, count 2 false, and so on.
    /// </summary>
    void AddStats(List<StatisticType> statsList)
    {
        var statistic = GetData<UserStatistic>("user");
        int count = 0;
        for (int i = 0; i < statsList.Count; i++)
        {
            var item = statsList[i];
            var control = new EnemyStatisticItem(item, statistic.Statistics[item])
            {
                IsLightLine = count % 2 > 0
            };

            _scroll.AddChild(control);
            count++;
        }
    }

    /// <summary>
    /// Any blacklist addition hides the invite button without inspecting the event data. A removal
    /// recomputes the full state through UpdatePrivateButton.
    /// </summary>
    private void BlacklistUpdateEvent(UpdateTypes type, BlacklistUserEventData data)
    {
        switch (type)
        {
            case UpdateTypes.Add:
                _inviteButton.Visible = false;
                break;
            case UpdateTypes.Remove:
                UpdatePrivateButton();
                break;
        }
    }

    /// <summary>
    /// Removes every handler CreateControls may have added before the base cleanup runs.
    /// </summary>
    public override void Clean()
    {
        if (_inviteButton != null)
            _inviteButton.Clicked -= AskInviteUser;

        Core.Server.BlackList.BlacklistUpdateEvent -= BlacklistUpdateEvent;
        Core.Server.Alliance.RequestsInfo -= RequestsInfoHandler;
        base.Clean();
    }

    #region Alianse

    /// <summary>
    /// Opens a confirmation naming the target player. Yes runs InviteUser and No calls
    /// PanelManager.Back.
    /// </summary>
    void AskInviteUser()
    {
        PanelManager.OpenAlertDialog(Language.Message.Attention, String.Format(Language.Message.YouSureYouWantToOfferPlayerToJoinYourClan, DataHelper.GetUserName(GetData<UserStatistic>("user").User)), InviteUser, Language.Common.Yes, PanelManager.Back, Language.Common.Noo);
    }

    /// <summary>
    /// Sends the request only while the player has an alliance, using message template 8 filled
    /// with the alliance id wrapped as "&lt;id" + id + "&gt;!". The button is hidden and the dialog
    /// closed even when no request is sent, which keeps the same player from being invited twice
    /// from this panel.
    /// </summary>
    void InviteUser()
    {
        if (Core.Game.User.Alliance != null)
            Core.Server.Alliance.SendRequestToUser(GetData<UserStatistic>("user").User.Id, string.Format((string)Language.Types_Of_System_Messages.Message[8], "<id" + Core.Game.User.Alliance.Id + ">!"));
        _inviteButton.Visible = false;
        PanelManager.Back();
    }

    /// <summary>
    /// Checks run in this order: the player has an alliance, is a leader or commander, has not
    /// already invited the target, and has not blacklisted the target. The target must also be
    /// outside the player's alliance. A target with no alliance maps to -1, so for own alliance 42
    /// the comparison 42 == -1 fails and inviting is allowed.
    /// </summary>
    public bool CanInviteIntoAlliance
    {
        get
        {
            var self = Core.Game.User;

            if (self.Alliance == null)
                return false;

            if (self.AllianceRole != AllianceMemberRoleType.Leader && self.AllianceRole != AllianceMemberRoleType.Commander)
                return false;

            if (IsAlreadyInvited())
                return false;

            var target = GetData<UserStatistic>("user").User;

            if (self.BlacklistUsers.ContainsKey(target.Id))
                return false;

            int userAllianceId = target.Alliance != null ? target.Alliance.Id : -1;
            return !(Core.Game.User.Alliance.Id == userAllianceId);
        }
    }

    #endregion
}

/// <summary>
/// A single statistic row whose label and value texts are exposed as observable properties for the
/// "EnemyPlayerPanel/StatsLine" template.
/// </summary>
public class EnemyStatisticItem : DynamicControl
{
    #region Observables

    readonly private Property<string> _privateLabelTextProperty = new Property<string>();

    public Property<string> LabelTextProperty
    {
        get
        {
            return _privateLabelTextProperty;
        }
    }

    public string LabelText
    {
        get
        {
            return LabelTextProperty.GetValue();
        }

        set
        {
            LabelTextProperty.SetValue(value);
        }
    }

    readonly private Property<string> _privateCountTextProperty = new Property<string>();

    public Property<string> CountTextProperty
    {
        get
        {
            return _privateCountTextProperty;
        }
    }

    public string CountText
    {
        get
        {
            return CountTextProperty.GetValue();
        }

        set
        {
            CountTextProperty.SetValue(value);
        }
    }

    readonly private Property<bool> _privateIsLightLineProperty = new Property<bool>();

    public Property<bool> IsLightLineProperty { get { return _privateIsLightLineProperty; } }

    public bool IsLightLine { get { return IsLightLineProperty.GetValue(); } set { IsLightLineProperty.SetValue(value); } }

    #endregion

    /// <summary>
    /// The label comes from the localized list indexed by the enum's integer value.
    /// DaysAreInAlliance is treated as seconds and rounded up to whole days, so 90000 / 86400 =
    /// 1.04 gives 2. Every other statistic is truncated toward zero, so 12.9 is shown as 12.
    /// </summary>
    public EnemyStatisticItem(StatisticType type, float value) : base("EnemyPlayerPanel/StatsLine")
    {
        LabelText = (string)Language.Information_AboutOtherPlayers_Dialog.Statistics_List[(int)type];
        switch (type)
        {
            case StatisticType.DaysAreInAlliance:
                CountText = Helper.FormatNumberWithSeparator(Mathf.CeilToInt(value / 86400), 0);
                break;
            default:
                CountText = Helper.FormatNumberWithSeparator((int)value, 0);
                break;
        }
    }

}

/// <summary>
/// A group heading row whose text is set through CaptionText after construction.
/// </summary>
public class EnemyStatisticCaptionBlock : DynamicControl
{
    #region Observables

    readonly private Property<string> _privateCaptionTextProperty = new Property<string>();

    public Property<string> CaptionTextProperty
    {
        get
        {
            return _privateCaptionTextProperty;
        }
    }

    public string CaptionText
    {
        get
        {
            return CaptionTextProperty.GetValue();
        }

        set
        {
            CaptionTextProperty.SetValue(value);
        }
    }

    #endregion

    public EnemyStatisticCaptionBlock() : base("EnemyPlayerPanel/CaptionLine")
    {
    }
}

/// <summary>
/// A horizontal row with a fixed preferred size of 768 by 80 that holds the invite button, spacing
/// and the contact block.
/// </summary>
class HorizontalButtonsContainer : DynamicControl
{
    public HorizontalButtonsContainer() : base("EnemyPlayerPanel/HorizontalButtonsContainer") { }


    public override Point PreferableSize
    {
        get
        {
            return new Point(768, 80);
        }
    }

    protected override void CreateControls()
    {
        // The layout type is assigned before the base call, so base.CreateControls runs with
        // horizontal layout already set.
        _layoutType = LayoutType.Horizontal;
        base.CreateControls();
    }
}

/// <summary>
/// Holds the add, remove, block and unblock contact actions for the bound user. Its boolean
/// properties report whether the user is already a contact or blocked, and whether those actions
/// are enabled.
/// </summary>
public class StatsContactBlock : DynamicControl
{
    #region Observables

    readonly private Property<string> _privateUnblockButtonTextProperty = new Property<string>();

    public Property<string> UnblockButtonTextProperty
    {
        get
        {
            return _privateUnblockButtonTextProperty;
        }
    }

    public string UnblockButtonText
    {
        get
        {
            return UnblockButtonTextProperty.GetValue();
        }

        set
        {
            UnblockButtonTextProperty.SetValue(value);
        }
    }

    readonly private Property<string> _privateBlockButtonTextProperty = new Property<string>();

    public Property<string> BlockButtonTextProperty
    {
        get
        {
            return _privateBlockButtonTextProperty;
        }
    }

    public string BlockButtonText
    {
        get
        {
            return BlockButtonTextProperty.GetValue();
        }

        set
        {
            BlockButtonTextProperty.SetValue(value);
        }
    }

    readonly private Property<string> _privateRemoveContactButtonTextProperty = new Property<string>();

    public Property<string> RemoveContactButtonTextProperty
    {
        get
        {
            return _privateRemoveContactButtonTextProperty;
        }
    }

    public string RemoveContactButtonText
    {
        get
        {
            return RemoveContactButtonTextProperty.GetValue();
        }

        set
        {
            RemoveContactButtonTextProperty.SetValue(value);
        }
    }

    readonly private Property<string> _privateAddContactButtonTextProperty = new Property<string>();

    public Property<string> AddContactButtonTextProperty
    {
        get
        {
            return _privateAddContactButtonTextProperty;
        }
    }

    public string AddContactButtonText
    {
        get
        {
            return AddContactButtonTextProperty.GetValue();
        }

        set
        {
            AddContactButtonTextProperty.SetValue(value);
        }
    }

    readonly private Property<bool> _privateIsBlockedContactProperty = new Property<bool>();

    public Property<bool> IsBlockedContactProperty { get { return _privateIsBlockedContactProperty; } }

    public bool IsBlockedContact { get { return IsBlockedContactProperty.GetValue(); } set { IsBlockedContactProperty.SetValue(value); } }

    readonly private Property<bool> _privateIsBlockContactEnableProperty = new Property<bool>();

    public Property<bool> IsBlockContactEnableProperty { get { return _privateIsBlockContactEnableProperty; } }

    public bool IsBlockContactEnable { get { return IsBlockContactEnableProperty.GetValue(); } set { IsBlockContactEnableProperty.SetValue(value); } }

    readonly private Property<bool> _privateIsAddedContactProperty = new Property<bool>();

    public Property<bool> IsAddedContactProperty { get { return _privateIsAddedContactProperty; } }

    public bool IsAddedContact { get { return IsAddedContactProperty.GetValue(); } set { IsAddedContactProperty.SetValue(value); } }

    readonly private Property<bool> _privateAddContactIsEnableProperty = new Property<bool>();

    public Property<bool> AddContactIsEnableProperty { get { return _privateAddContactIsEnableProperty; } }

    public bool AddContactIsEnable { get { return AddContactIsEnableProperty.GetValue(); } set { AddContactIsEnableProperty.SetValue(value); } }

    #endregion

    /// <summary>
    /// The spacing only widens the preferred size, and ApplySpacing can change it after
    /// construction.
    /// </summary>
    public StatsContactBlock(int spacing = 50) : base("EnemyPlayerPanel/StatsContactBlock")
    {
        this._spacing = spacing;
    }

    public override Point PreferableSize
    {
        get
        {
            return new Point(470 + _spacing, 62);
        }
    }
    private int _spacing;
    /// <summary>
    /// Both enable flags are false when the bound user is the current player, so the block cannot
    /// act on the player's own account. The handlers subscribed here are removed in Clean.
    /// </summary>
    protected override void CreateControls()
    {
        base.CreateControls();

        BlockButtonText = Language.Common.Block;
        UnblockButtonText = Language.Common.Deblock;
        AddContactButtonText = Language.Information_AboutOtherPlayers_Dialog.AddContact;
        RemoveContactButtonText = Language.Common.DeleteContact;
        _user = GetData<UserStatistic>("user").User;
        AddContactIsEnable = Core.Game.User.Id != _user.Id;
        IsBlockContactEnable = Core.Game.User.Id != _user.Id;

        Core.Game.BlacklistManager.BlacklistChanged += UpdateEventHandler;
        Core.Game.ContactsManager.ContactsChanged += UpdateEventHandler;

        UpdateButtons();
    }

    public override void Clean()
    {
        Core.Game.BlacklistManager.BlacklistChanged -= UpdateEventHandler;
        Core.Game.ContactsManager.ContactsChanged -= UpdateEventHandler;
        base.Clean();
    }

    /// <summary>
    /// Ignores both the update type and the changed ids and recomputes both flags from the current
    /// player's data.
    /// </summary>
    void UpdateEventHandler(UpdateTypes type, List<int> data)
    {
        UpdateButtons();
    }


    private UserData _user;

    /// <summary>
    /// _user must already be set by CreateControls. The method reads the current player's Contacts
    /// and BlacklistUsers dictionaries, keyed by user id.
    /// </summary>
    public void UpdateButtons()
    {
        IsAddedContact = Core.Game.User.Contacts.ContainsKey(_user.Id);
        IsBlockedContact = Core.Game.User.BlacklistUsers.ContainsKey(_user.Id);
    }

    /// <summary>
    /// Calls Update after storing the value so the new spacing is applied to this control.
    /// </summary>
    public void ApplySpacing(int spacing)
    {
        _spacing = spacing;
        Update();
    }

    #region Contacts

    public void AddContactClick()
    {
        PanelManager.OpenAddUserContactDialog(_user);
    }

    public void RemoveContactClick()
    {
        PanelManager.OpenAlertDialog(Language.Common.DeleteContact, Language.Message.YouSureYouWantToDeleteContact, DoRemoveContact, Language.Common.Yes, PanelManager.Back, Language.Common.Noo);
    }

    /// <summary>
    /// Closes the confirmation before asking the server to delete the contact. The flags refresh
    /// later through ContactsChanged rather than here.
    /// </summary>
    void DoRemoveContact()
    {
        PanelManager.Back();
        Core.Server.Contacts.DeleteContact(_user.Id);
    }

    #endregion

    #region BlockContact

    /// <summary>
    /// Blocking opens a separate dialog for the bound user; the flags change when BlacklistChanged
    /// fires.
    /// </summary>
    public void BlockContactClick()
    {
        PanelManager.OpenAddBlacklistUserDialog(_user);
    }

    public void UnblockContactClick()
    {
        PanelManager.OpenAlertDialog(new PanelManager.AlertDialogData
        {
            Caption = Language.Information_AboutOtherPlayers_Dialog.DeblockPlayer,
            Text = Language.Information_AboutOtherPlayers_Dialog.YouSureYouWantToDeblockThisPlayer,
            YesAction = DoUnblockContact,
            YesText = Language.Common.Yes,
            NoAction = PanelManager.Back,
            NoText = Language.Common.Noo,
            WarningMessage = Language.Information_AboutOtherPlayers_Dialog.IfYouDeblockPlayerYouWillSeeHisMessagesAgainInChatAndReceiveLettersFromHim
        });
    }

    /// <summary>
    /// Closes the confirmation, then asks the server to remove the user from the blacklist as a
    /// one-element id list.
    /// </summary>
    void DoUnblockContact()
    {
        PanelManager.Back();
        Core.Server.BlackList.RemoveBlackusers(new List<int> { _user.Id });
    }

    #endregion

}
