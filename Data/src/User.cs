/*
 * Client-side model of the player: account values, alliance and mail data, items, research, boosts
 * and one CityData per city. Cities are created lazily by GetCity. CurrentCity resolves
 * CurrentCityId through GetCity, so reading it never yields null and adds the city when it is
 * missing. The mail properties read MailCounters and return 0 for groups with no counter.
 * ContainsUserHelpRequest searches the player's own alliance help requests.
 */
using System;
using System.Collections.Generic;
using DictionaryInfo;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class User
{
    public readonly List<Data.ProductData> BankProduct = new List<Data.ProductData>();

    /// <summary>
    /// Keyed by city id; entries are added on demand through GetCity.
    /// </summary>
    public readonly Dictionary<int, CityData> Cities = new Dictionary<int, CityData>();

    public readonly Dictionary<int, Data.BookmarkData> Bookmarks = new Dictionary<int, Data.BookmarkData>();

    public readonly Dictionary<int, Data.CraftData> CraftQueue = new Dictionary<int, Data.CraftData>();

    public readonly Dictionary<int, CompetitionData> Competitions = new Dictionary<int, CompetitionData>();

    /// <summary>
    /// Bookmarks indexed by map point, beside Bookmarks indexed by id; nothing in this class keeps
    /// the two matched.
    /// </summary>
    public readonly Dictionary<Point, Data.BookmarkData> BookmarksByPoint = new Dictionary<Point, Data.BookmarkData>();

    public readonly Dictionary<int, Data.ItemData> Items = new Dictionary<int, Data.ItemData>();

    public readonly Dictionary<int, Data.ItemData> AllianceMarketItems = new Dictionary<int, Data.ItemData>();

    public readonly Dictionary<ResearchType, int> Research = new Dictionary<ResearchType, int>();

    public readonly Dictionary<int, Data.ResearchData> ResearchQueue = new Dictionary<int, Data.ResearchData>();

    public readonly Dictionary<BoostType, Data.BoostData> Boosts = new Dictionary<BoostType, Data.BoostData>();

    public readonly Dictionary<int, TaskData> Tasks = new Dictionary<int, TaskData>();

    public readonly List<ProposalData> Proposals = new List<ProposalData>();

    /// <summary>
    /// Quest state is created with the user; its views stay empty until its Update runs with the
    /// quest dictionary loaded.
    /// </summary>
    public readonly CurrentQuests Quests = new CurrentQuests();

    public Data.AllianceData Alliance;

    public AllianceMemberRoleType AllianceRole;

    public int AllianceMembersCount;

    public Data.AllianceShortRequestEventData Requests;

    public Data.AllianceHelpPointsData HelpPointsData;

    public CompetitionData CompetitionOpened;

    public CompetitionData CompetitionRating;

    public readonly Dictionary<UnitId, int> RecoveryUnits = new Dictionary<UnitId, int>();

    public readonly Dictionary<int, Data.RecoveryData> RecoveryQueue = new Dictionary<int, Data.RecoveryData>();

    public readonly Dictionary<MaterialType, Data.MaterialData> Materials = new Dictionary<MaterialType, Data.MaterialData>();

    public readonly Dictionary<int, Data.ArmorData> Armor = new Dictionary<int, Data.ArmorData>();

    public readonly Dictionary<int, Data.ContactData> Contacts = new Dictionary<int, Data.ContactData>();

    public readonly Dictionary<int, Data.BlacklistUserData> BlacklistUsers = new Dictionary<int, Data.BlacklistUserData>();

    /// <summary>
    /// Starts from an empty JSON object, so the field is not null before server data arrives;
    /// AllianceMembers starts the same way.
    /// </summary>
    public Data.RouletteData Roulette = new Data.RouletteData(new SimpleJson.JSONClass());

    /// <summary>
    /// Not readonly, unlike most collections here, so the whole dictionary can be replaced.
    /// </summary>
    public Dictionary<Braredex.Vikings.Server.API.MailGroup, Data.MailCounterData> MailCounters =
        new Dictionary<Braredex.Vikings.Server.API.MailGroup, Data.MailCounterData>();

    public Data.AllianceMemberEventData AllianceMembers = new Data.AllianceMemberEventData(new SimpleJson.JSONClass());

    public readonly Dictionary<Point, Data.WorldLocationData> WorldLocations = new Dictionary<Point, Data.WorldLocationData>();

    public readonly List<Data.AllianceHelpRequestData> UserHelpRequests = new List<Data.AllianceHelpRequestData>();

    public readonly List<Data.AllianceHelpRequestData> AllianceHelpRequests = new List<Data.AllianceHelpRequestData>();

    public User()
    {
        // City 1 is current by default; the setter is private and this class never changes it
        // after the constructor.
        CurrentCityId = 1;
    }

    #region Properties

    public int Id { get; set; }

    public int Xp { get; set; }

    public int Power { get; set; }

    public int QuestPower { get; set; }

    public int Level { get; set; }

    public int Money { get; set; }

    public int LoyaltyPoints { get; set; }

    public int ValourPoints { get; set; }

    public VipStatusData VipStatusData { get; set; }

    public VipStatusType VipStatus { get; set; }

    public int VipPoints { get; set; }

    public string Name { get; set; }

    public int BookmarkQuantity { get; set; }

    public bool UseFbAvatar { get; set; }

    public string Avatar { get; set; }

    public int AllianceMarketHistoryCount { get; set; }

    public Data.AssaultCountData AssaultCount { get; set; }

    public Data.DignityInfoData AssignedDignity { get; set; }

    public int CurrentCityId { get; private set; }

    public CityData CurrentCity
    {
        get { return GetCity(CurrentCityId); }
    }

    public CityData GetCity(int id)
    {
        // GetCity(3) on an empty map adds a new CityData(3) of type Home and returns it; later
        // calls return that same object.
        if (!Cities.ContainsKey(id))
            Cities[id] = new CityData(id);
        return Cities[id];
    }

    #endregion

    #region Mail

    public int ContactsCount
    {
        get { return Contacts.Count; }
    }

    public int PrivateCount
    {
        // A missing group gives 0 instead of a KeyNotFoundException; the other counters below
        // follow the same pattern.
        get { return MailCounters.ContainsKey(MailGroup.Private) ? MailCounters[MailGroup.Private].Count : 0; }
    }

    public int PrivateUnreadCount
    {
        get { return MailCounters.ContainsKey(MailGroup.Private) ? MailCounters[MailGroup.Private].Unread : 0; }
    }

    public int BattleCount
    {
        get { return MailCounters.ContainsKey(MailGroup.Battle) ? MailCounters[MailGroup.Battle].Count : 0; }
    }

    public int BattleUnreadCount
    {
        get { return MailCounters.ContainsKey(MailGroup.Battle) ? MailCounters[MailGroup.Battle].Unread : 0; }
    }

    public int SystemCount
    {
        get { return MailCounters.ContainsKey(MailGroup.System) ? MailCounters[MailGroup.System].Count : 0; }
    }

    public int SystemUnreadCount
    {
        get { return MailCounters.ContainsKey(MailGroup.System) ? MailCounters[MailGroup.System].Unread : 0; }
    }

    #endregion

    #region Alliance

    public bool ContainsUserHelpRequest(HelpType type, int key, int cityId = 0)
    {
        for (int i = 0; i < UserHelpRequests.Count; i++)
        {
            Data.AllianceHelpRequestData item = UserHelpRequests[i];
            // A request matches on type and process key; the city id is compared only for Building
            // requests, so for other types cityId is ignored.
            if (item.Type != type) continue;
            if (item.ProcessKey != key) continue;
            // For example, a Building request with key 5 and cityId 0 does not match a request in
            // city 2, because the default 0 is compared as well.
            if (type == HelpType.Building && cityId != item.CityId) continue;
            return true;
        }
        return false;
    }

    #endregion
}
