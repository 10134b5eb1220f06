/*
 * Keeps the player's quest statuses by quest id and derives three views from the quest dictionary
 * in Core.Game.Dictionary: one recommended quest, the completed list and per-category lists.
 * CompleteQuests and CloseQuests record statuses and then call Update. Update rebuilds the views
 * in a fixed order, with the recommended quest first, because the category lists leave that quest
 * out. A quest id with no recorded status counts as Active.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Braredex.Vikings.Server.API.Dictionary;
using DictionaryInfo;

/// <summary> Current user quests (multiple).</summary>
public class CurrentQuests
{
    /// <summary>
    /// Cap on every per-category list built in UpdateCategoryQuests, for active and completed
    /// quests alike.
    /// </summary>
    public const int MAX_COMPLETE_QUESTS_COUNT = 5;

    // Quests mapped to categories.
    private Dictionary<QuestCategory, ICollection<QuestBase>> _categoryQuests;
    /// <summary>
    /// Only ids passed to CompleteQuests or CloseQuests get an entry; GetQuestStatus treats all
    /// other ids as Active.
    /// </summary>
    private readonly Dictionary<int, QuestStatus> _questStatuses = new Dictionary<int, QuestStatus>();

    public CurrentQuests()
    {
        Completed = new Collection<QuestBase>();
        InitCategoryQuestsDictionary();
    }

    /// <summary> Recommended quest.</summary>
    public QuestBase Recommended { get; private set; }

    /// <summary> Completed quests.</summary>
    public ICollection<QuestBase> Completed { get; private set; }

    /// <summary> Quest statuses.</summary>
    public Dictionary<int, QuestStatus> QuestStatuses { get { return _questStatuses; } }

    /// <summary> Current quests selected by category.</summary>
    public ICollection<QuestBase> this[QuestCategory category] { get { return _categoryQuests[category]; } }

    /// <summary> Is all quest complete and closed.</summary>
    public bool IsAllQuestsFinished
    {
        get
        {
            foreach (QuestCategory category in Enum.GetValues(typeof(QuestCategory)))
            {
                ICollection<QuestBase> categoryQuests;
                // A category missing from the dictionary counts as empty. Every category holds an
                // empty list before the first Update, so this is true then as well.
                if (_categoryQuests.TryGetValue(category, out categoryQuests) && categoryQuests.Count != 0)
                {
                    return false;
                }
            }

            return true;
        }
    }

    /// <summary> Initializes quest category dictionary.</summary>
    private void InitCategoryQuestsDictionary()
    {
        _categoryQuests = new Dictionary<QuestCategory, ICollection<QuestBase>>();

        foreach (QuestCategory category in Enum.GetValues(typeof(QuestCategory)))
        {
            // Every enum value gets a list, so the indexer finds each defined category even when
            // no quest uses it.
            _categoryQuests[category] = new List<QuestBase>();
        }
    }

    /// <summary> Completes quest.</summary>
    public void CompleteQuests(IEnumerable<int> questIds)
    {
        foreach (int questId in questIds)
        {
            QuestStatuses[questId] = QuestStatus.Completed;
        }

        Update();
    }

    /// <summary> Closes quest.</summary>
    public void CloseQuests(IEnumerable<int> questIds)
    {
        foreach (int questId in questIds)
        {
            // Overwrites any earlier status, so closing a completed quest moves it from Completed
            // to Closed.
            QuestStatuses[questId] = QuestStatus.Closed;
        }

        Update();
    }

    public QuestStatus GetQuestStatus(int id)
    {
        QuestStatus status;
        return QuestStatuses.TryGetValue(id, out status) ? status : QuestStatus.Active;
    }

    /// <summary> Updates all lists .</summary>
    public void Update()
    {
        // Before the dictionary is loaded, the previous lists are left as they are.
        if (Core.Game.Dictionary == null || Core.Game.Dictionary.Quests == null)
            return;
        UpdateRecommendedQuest();
        UpdateCompletedQuests();
        UpdateCategoryQuests();
    }

    /// <summary> Updates recommended quest.</summary>
    private void UpdateRecommendedQuest()
    {
        var recommendedQuests = new List<QuestBase>();
        foreach (QuestBase item in Core.Game.Dictionary.Quests.Values)
        {
            if (item.RecommendedSortId > 0)
            {
                recommendedQuests.Add(item);
            }
        }
        // Ascending sort: with RecommendedSortId values 3, 1 and 2, the quest with 1 is checked
        // first and wins if it is enabled and Active.
        recommendedQuests.Sort((i1, i2) => i1.RecommendedSortId.CompareTo(i2.RecommendedSortId));

        // Cleared first, so it stays null when no quest qualifies.
        Recommended = null;
        for (int i = 0; i < recommendedQuests.Count; i++)
        {
            QuestBase quest = recommendedQuests[i];
            bool enabled = quest.Enabled;
            bool active = GetQuestStatus(quest.Id) == QuestStatus.Active;
            if (!enabled || !active) continue;
            Recommended = quest;
            return;
        }
    }

    /// <summary> Updates completed quests .</summary>
    private void UpdateCompletedQuests()
    {
        // A new list is built each time, so a reference taken from Completed before this call
        // keeps the old contents.
        Completed = new List<QuestBase>();
        Dictionary dictionary = Core.Game.Dictionary;
        var completedQuests = new List<QuestBase>(dictionary.Quests.Values);
        completedQuests.Sort((item1, item2) => item1.SortId.CompareTo(item2.SortId));
        for (int i = 0; i < completedQuests.Count; i++)
        {
            QuestBase quest = completedQuests[i];
            bool enabled = quest.Enabled;
            bool completed = GetQuestStatus(quest.Id) == QuestStatus.Completed;
            if (!enabled || !completed)
                continue;
            Completed.Add(quest);
        }
    }

    /// <summary> Updates quests by category.</summary>
    private void UpdateCategoryQuests()
    {
        InitCategoryQuestsDictionary();

        Dictionary dictionary = Core.Game.Dictionary;
        var quests = new List<QuestBase>(dictionary.Quests.Values);
        quests.Sort((item1, item2) => item1.SortId.CompareTo(item2.SortId));

        for (int i = 0; i < quests.Count; i++)
        {
            QuestBase quest = quests[i];
            if (quest.Id == 975)
                continue;
            bool enabled = quest.Enabled;
            // Completed but unclosed quests stay in the category lists; Closed ones drop out.
            bool active = GetQuestStatus(quest.Id) == QuestStatus.Active || GetQuestStatus(quest.Id) == QuestStatus.Completed;
            // True for every quest except Recommended, so the recommended quest never appears in a
            // category list.
            bool recommended = quest != Recommended;
            
            if (!enabled || !active || !recommended || quest.Id == 986)
                continue;
            
            ICollection<QuestBase> categoryQuests = _categoryQuests[quest.Category];
            // Quests are added in SortId order, so a category keeps its five lowest qualifying
            // SortIds and skips the rest.
            if (categoryQuests.Count == MAX_COMPLETE_QUESTS_COUNT)
                continue;
            categoryQuests.Add(quest);
        }
    }

    public int GetCompletedQuestCount()
    {
        int result = 0;
        // Counts Completed and Closed statuses, including ids whose quest is disabled or absent
        // from the dictionary.
        foreach (QuestStatus status in _questStatuses.Values)
        {
            if (status == QuestStatus.Closed || status == QuestStatus.Completed)
                ++result;
        }
        return result;
    }
}
