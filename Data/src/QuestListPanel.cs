using System;
using Braredex.Vikings.Server.API.Dictionary;
using DictionaryInfo;

/// <summary>
/// List of the user's quests: completed ones to claim first, then the recommended quest, then the
/// active quests of each category.
/// </summary>
public class QuestListPanel : CaptionPanel
{
    /// <summary>
    /// Key of the delayed rebuild; QuestListItem ignores clicks while it is pending.
    /// </summary>
    private const string QUEST_CHANGED_WAIT_KEY = "QuestListPanel.QuestManagerOnChanged";

    private Scroll _scroll;

    public override void Clean()
    {
        Core.Game.QuestManager.Changed -= QuestManagerOnChanged;
        Helper.StopWait(QUEST_CHANGED_WAIT_KEY);
        base.Clean();
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        IsFlexibleHeight = IsFlexibleWidth = true;
        Caption = Language.Quests_Dialog.Win_Name;
        // Kept under the quest it opens: the tutorial's next step waits for that quest's panel to close,
        // and a quest's award goes back to the list.
        DontCleanPanel = true;
        _scroll = AddChild<Scroll>();
        FillList();
        Core.Game.QuestManager.Changed += QuestManagerOnChanged;
    }

    private void FillList()
    {
        CurrentQuests quests = Core.Game.User.Quests;
        if (quests.Completed.Count > 0)
        {
            _scroll.AddChild(new QuestListCategory(Language.Quests_Dialog.Done));
            foreach (QuestBase quest in quests.Completed)
            {
                _scroll.AddChild(new QuestListItem(quest, true, true));
            }
        }
        if (quests.Recommended != null)
        {
            _scroll.AddChild(new QuestListCategory(Language.Quests_Dialog.Recommended));
            _scroll.AddChild(new QuestListItem(quests.Recommended, false));
        }
        foreach (QuestCategory category in Enum.GetValues(typeof(QuestCategory)))
        {
            if (category == QuestCategory.Undefined)
                continue;
            bool hasHeader = false;
            foreach (QuestBase quest in quests[category])
            {
                // Completed quests are already listed for claiming above.
                if (quests.GetQuestStatus(quest.Id) != QuestStatus.Active)
                    continue;
                if (!hasHeader)
                {
                    _scroll.AddChild(new QuestListCategory((string)Language.Quests_Dialog.QuestsCategory[(int)category]));
                    hasHeader = true;
                }
                _scroll.AddChild(new QuestListItem(quest, false));
            }
        }
        if (quests.IsAllQuestsFinished && quests.Recommended == null && quests.Completed.Count == 0)
        {
            _scroll.AddChild(new QuestListCategory(Language.Quests.TemporaryText_AllQuestsMade));
        }
        Update();
    }

    /// <summary>
    /// Several changes in a row give one rebuild, a moment after the last one.
    /// </summary>
    private void QuestManagerOnChanged(Data.QuestEventData data, QuestChangedType type)
    {
        Helper.Wait(0.2f, RebuildList, QUEST_CHANGED_WAIT_KEY);
    }

    private void RebuildList()
    {
        _scroll.CleanChilds();
        FillList();
    }
}
