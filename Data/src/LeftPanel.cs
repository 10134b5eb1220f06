/*
 * Backs the left-side HUD panel with bindable values for the recommended quest, task counts, the
 * competition timer and button press effects. Init must be called once: it sets the task and
 * competition values, subscribes to game, view, panel and city events, and starts a refresh
 * coroutine that runs every second on the panel manager. Quest changes update the quest name,
 * completed count and icon. Task changes recount tasks and move the count badges. Several triggers
 * lead to InvokeQuestPopup: switching to the city view, the city finishing loading, a non-dialog
 * panel closing, and quest progress. It raises QuestPopuped only while a user exists and some
 * quests are unfinished.
 */
using System;
using System.Collections;
using EZData;
using SimpleJson;
using Data;
using UnityEngine;

/// <summary>
/// Each value lives in a Property&lt;T&gt; and is exposed twice: the Property object for data
/// binding, and a plain get/set wrapper that reads and writes the same Property.
/// </summary>
public class LeftPanel : Context
{
    readonly Property<string> _privateCurrentQuestNameProperty = new Property<string>();
    readonly Property<int> _privateCompletedQuestsCountProperty = new Property<int>();
    readonly Property<int> _privateCompletedTasksCountProperty = new Property<int>();
    readonly Property<int> _privateAvailableTasksCountProperty = new Property<int>();
    readonly Property<Texture2D> _privateImageProperty = new Property<Texture2D>();
    readonly Property<string> _privateTasksRefreshTimeProperty = new Property<string>();
    readonly Property<bool> _privateQuestClickEffectEnableProperty = new Property<bool>();
    readonly Property<bool> _privateTasksClickEffectEnableProperty = new Property<bool>();
    readonly Property<bool> _privateEventsClickEffectEnableProperty = new Property<bool>();
    readonly Property<GameObject> _privateQuestButtonGameObjectProperty = new Property<GameObject>();
    readonly Property<Vector3> _privateCompletedTasksPositionProperty = new Property<Vector3>();
    readonly Property<Vector3> _privateAvailableTasksPositionProperty = new Property<Vector3>();
    readonly Property<bool> _privateShowCompetitionTimerProperty = new Property<bool>();
    readonly Property<string> _privateCompetitionTimeProperty = new Property<string>();
    readonly Property<bool> _privateIsAllQuestsFinishedProperty = new Property<bool>();

    /// <summary>
    /// Bundle path of the icon texture this panel last requested. UpdateQuestIcon compares against
    /// it so an unchanged icon is not reloaded, and unloads it when the recommended quest's icon
    /// changes.
    /// </summary>
    string _iconPath = string.Empty;
    /// <summary>
    /// Raised by InvokeQuestPopup with empty arguments, and never while there is no user or every
    /// quest is finished.
    /// </summary>
    public event EventHandler QuestPopuped;

    public Property<string> CurrentQuestNameProperty { get { return _privateCurrentQuestNameProperty; } }
    public string CurrentQuestName
    {
        get { return CurrentQuestNameProperty.GetValue(); }
        set { CurrentQuestNameProperty.SetValue(value); }
    }
    public Property<int> CompletedQuestsCountProperty { get { return _privateCompletedQuestsCountProperty; } }
    public int CompletedQuestsCount
    {
        get { return CompletedQuestsCountProperty.GetValue(); }
        set { CompletedQuestsCountProperty.SetValue(value); }
    }
    public Property<int> CompletedTasksCountProperty { get { return _privateCompletedTasksCountProperty; } }
    public int CompletedTasksCount
    {
        get { return CompletedTasksCountProperty.GetValue(); }
        set { CompletedTasksCountProperty.SetValue(value); }
    }

    public Property<int> AvailableTasksCountProperty { get { return _privateAvailableTasksCountProperty; } }
    public int AvailableTasksCount
    {
        get { return AvailableTasksCountProperty.GetValue(); }
        set { AvailableTasksCountProperty.SetValue(value); }
    }

    public Property<Texture2D> IconImageProperty { get { return _privateImageProperty; }}
    public Texture2D IconImage
    {
        get { return IconImageProperty.GetValue(); }
        set { IconImageProperty.SetValue(value); }
    }

    public Property<string> TasksRefreshTimeProperty { get { return _privateTasksRefreshTimeProperty; } }
    public string TasksRefreshTime
    {
        get { return TasksRefreshTimeProperty.GetValue(); }
        set { TasksRefreshTimeProperty.SetValue(value); }
    }

    public Property<bool> QuestClickEffectEnableProperty { get { return _privateQuestClickEffectEnableProperty; } }
    public bool QuestClickEffectEnable
    {
        get { return QuestClickEffectEnableProperty.GetValue(); ; }
        set { QuestClickEffectEnableProperty.SetValue(value); }
    }
    public Property<bool> TasksClickEffectEnableProperty { get { return _privateTasksClickEffectEnableProperty; } }
    public bool TasksClickEffectEnable
    {
        get { return TasksClickEffectEnableProperty.GetValue(); ; }
        set { TasksClickEffectEnableProperty.SetValue(value); }
    }

    public Property<bool> EventsClickEffectEnableProperty { get { return _privateEventsClickEffectEnableProperty; } }
    public bool EventsClickEffectEnable
    {
        get { return EventsClickEffectEnableProperty.GetValue(); ; }
        set { EventsClickEffectEnableProperty.SetValue(value); }
    }
    public Property<GameObject> QuestButtonGameObjectProperty { get { return _privateQuestButtonGameObjectProperty; } }
    public GameObject QuestButtonGameObject
    {
        get { return QuestButtonGameObjectProperty.GetValue(); }
        set { QuestButtonGameObjectProperty.SetValue(value); }
    }

    public Property<Vector3> CompletedTasksPositionProperty { get { return _privateCompletedTasksPositionProperty; } }
    public Vector3 CompletedTasksPosition
    {
        get { return CompletedTasksPositionProperty.GetValue(); }
        set { CompletedTasksPositionProperty.SetValue(value); }
    }

    public Property<Vector3> AvailableTasksPositionProperty { get { return _privateAvailableTasksPositionProperty; } }
    public Vector3 AvailableTasksPosition
    {
        get { return AvailableTasksPositionProperty.GetValue(); }
        set { AvailableTasksPositionProperty.SetValue(value); }
    }

    public Property<bool> ShowCompetitionTimerProperty { get { return _privateShowCompetitionTimerProperty; } }
    public bool ShowCompetitionTimer
    {
        get { return ShowCompetitionTimerProperty.GetValue(); }
        set { ShowCompetitionTimerProperty.SetValue(value); }
    }

    public Property<string> CompetitionTimeProperty { get { return _privateCompetitionTimeProperty; } }
    public string CompetitionTime
    {
        get { return CompetitionTimeProperty.GetValue(); }
        set { CompetitionTimeProperty.SetValue(value); }
    }

    /// <summary>
    /// Updated from the user's quest state on each quest change; Init does not set it.
    /// </summary>
    public Property<bool> IsAllQuestsFinishedProperty { get { return _privateIsAllQuestsFinishedProperty; } }
    public bool IsAllQuestsFinished
    {
        get { return IsAllQuestsFinishedProperty.GetValue(); }
        set { IsAllQuestsFinishedProperty.SetValue(value); }
    }

    public void OpenQuestList()
    {
        PanelManager.OpenQuestList();
    }

    public void OpenTasksPanel()
    {
        PanelManager.OpenTasksPanel();
    }

    /// <summary>
    /// Does nothing while a panel is opening. If the kingdoms view is already current, it recenters
    /// that view on the user's current city; from any other view it switches the location to
    /// kingdoms.
    /// </summary>
    public void OpenMap()
    {
        if (PanelManager.Instance.IsPanelOpening) return;
        
        if (ViewSwitcher.Instance.CurrentViewType == GUILocationType.Kingdoms)
        {
            KingdomView_v2.ShowLocation(Core.Game.User.CurrentCity.Point);
        }
        else
        {
            Core.GuiManager.ChangeLocation(GUILocationType.Kingdoms);
        }        
    }

    public void OpenEventsPanel()
    {
        PanelManager.OpenEventsListPanel();
    }

    protected void InvokeQuestPopup()
    {
        // The guard runs first, so no listener fires before a user is loaded or after all quests
        // are done.
        if (Core.Game.User == null || Core.Game.User.Quests.IsAllQuestsFinished) return;
        
        // Copying the delegate to a local keeps the null check and the call on the same invocation
        // list, even if a handler unsubscribes in between.
        var handler = QuestPopuped;
        if (handler != null) handler(this, EventArgs.Empty);
    }

    /// <summary>
    /// Call only once: a second call would subscribe every handler again and start a second refresh
    /// coroutine.
    /// </summary>
    public void Init()
    {
        CompletedTasksCount = DataHelper.GetCompletedTasksCount();
        AvailableTasksCount = DataHelper.GetAvailableTasksCount();
        UpdateCompetition();

        Core.Game.UserManager.UserChanged += UserManagerOnUserChanged;
        Core.Game.QuestManager.Changed += QuestManagerOnChanged;
        Core.Game.TaskManager.Changed += TaskManagerOnChangedHandler;
        Core.Game.TaskManager.Refresh += TaskManagerRefreshHandler;
        Core.Game.CompetitionsManager.Changed += CompetitionChangedHandler;

        ViewSwitcher.Instance.Changed += ViewSwitcherOnChanged;
        PanelManager.Instance.PanelClosed += OnPanelClosed;
        CityView_v2.Instance.CityLoaded += CityLoadedHandler;
        // The refresh loop runs on the panel manager's MonoBehaviour, so it keeps going as long as
        // that object runs coroutines.
        PanelManager.Instance.StartCoroutine(UpdateCoroutine());

        // Click effects start off; the press start and end methods turn them on and off while a
        // button is held.
        UpdatePositions();
        QuestClickEffectEnable = false;
        TasksClickEffectEnable = false;
        EventsClickEffectEnable = false;
    }

    /// <summary>
    /// Runs once: it builds the quest name, count and icon for the first user, then unsubscribes,
    /// so later updates come from quest change events.
    /// </summary>
    void UserManagerOnUserChanged()
    {
        UpdateQuestIcon();
        Core.Game.UserManager.UserChanged -= UserManagerOnUserChanged;
    }

    public void QuestButtonPressStart()
    {
        QuestClickEffectEnable = true;
    }

    public void QuestButtonPressEnd()
    {
        QuestClickEffectEnable = false;
    }

    public void TasksButtonPressStart()
    {
        TasksClickEffectEnable = true;
    }

    public void TasksButtonPressEnd()
    {
        TasksClickEffectEnable = false;
    }

    public void EventsButtonPressStart()
    {
        EventsClickEffectEnable = true;
    }

    public void EventsButtonPressEnd()
    {
        EventsClickEffectEnable = false;
    }

    void CityLoadedHandler()
    {
        // The popup is only offered when the city finishes loading while the city view is current.
        if (ViewSwitcher.Instance.CurrentViewType != GUILocationType.City) return;
        InvokeQuestPopup();
    }

    void OnPanelClosed(DynamicControl dynamicControl)
    {
        // Closing a dialog never leads to the popup; closing any other panel schedules a delayed
        // check.
        if (dynamicControl is DynamicDialog) return;
        
        PanelManager.Instance.StartCoroutine(QuestPopupTimeout());
    }

    void ViewSwitcherOnChanged()
    {
        if (ViewSwitcher.Instance.CurrentViewType != GUILocationType.City) return;
        InvokeQuestPopup();
    }

    /// <summary>
    /// Every quest change refreshes the finished flag and the icon, but only progress changes can
    /// raise the popup.
    /// </summary>
    void QuestManagerOnChanged(QuestEventData questEventData, QuestChangedType type)
    {
        IsAllQuestsFinished = Core.Game.User.Quests.IsAllQuestsFinished;
        UpdateQuestIcon();

        if (type == QuestChangedType.Progress) InvokeQuestPopup();
    }        

    /// <summary>
    /// With no recommended quest, the icon is cleared and the name and completed count keep their
    /// previous values.
    /// </summary>
    void UpdateQuestIcon()
    {
        var quests = Core.Game.User.Quests;
        if (quests.Recommended == null)
        {
            IconImage = null;
            return;
        }

        // The name comes from the localized quest name table, indexed by the recommended quest's
        // Id, and is converted for NGUI labels.
        CurrentQuestName = Helper.LocalizedToNGUIString((string) Language.Quests.Screen_QuestsName[quests.Recommended.Id]);
        CompletedQuestsCount = quests.Completed.Count;
        // A completed quest with Id 986 is left out of the count, and the break removes it at most
        // once. For example, 5 completed quests including 986 show as 4.
        foreach (var completeQuest in quests.Completed)
        {
            if (completeQuest.Id != 986) continue;
            CompletedQuestsCount--;
            break;
        }

        var currentQuestIconPath = quests.Recommended.Icon;
        // If the path matches the last request, the texture is already loaded or loading, so
        // nothing is requested again.
        if (_iconPath == currentQuestIconPath) return;

        // The previous texture is released before the path is replaced and the new texture is
        // requested.
        Bundles.Textures.UnloadAsset(_iconPath, false);
        _iconPath = currentQuestIconPath;

        // Loading is asynchronous; the callback writes the texture into IconImageProperty whenever
        // the bundle delivers it.
        Bundles.Textures.Load( new LoadWaiter<Texture2D>
        {
            sender = this, Callback = texture => IconImageProperty.SetValue(texture)
        }, _iconPath);
    }

    /// <summary>
    /// After 0.5 s the popup is raised only if no panel is visible at that moment, so a panel
    /// opened during the delay stops it.
    /// </summary>
    IEnumerator QuestPopupTimeout()
    {
        yield return new WaitForSeconds(0.5f);
        if (!PanelManager.Instance.IsAnyPanelVisible) InvokeQuestPopup();
    }

    void TaskManagerOnChangedHandler(UpdateTypes type, System.Collections.Generic.List<int> keys)
    {
        UpdatePositions();
        CompletedTasksCount = DataHelper.GetCompletedTasksCount();
        AvailableTasksCount = DataHelper.GetAvailableTasksCount();
    }

    /// <summary>
    /// Same steps as the change handler, run when the task list is refreshed.
    /// </summary>
    void TaskManagerRefreshHandler()
    {
        UpdatePositions();
        CompletedTasksCount = DataHelper.GetCompletedTasksCount();
        AvailableTasksCount = DataHelper.GetAvailableTasksCount();
    }

    /// <summary>
    /// Counts are read from DataHelper rather than from the properties, so callers can recount
    /// before or after this call. Both badges first get their two-row spots, and a badge moves to y
    /// = 0 when the other count is zero. For example, 0 completed and 3 available puts Available at
    /// (61, 0, 0) and leaves Completed at (58, -18, 0).
    /// </summary>
    void UpdatePositions()
    {
        AvailableTasksPosition = new Vector3(61, 14, 0);
        CompletedTasksPosition = new Vector3(58, -18, 0);
        if (DataHelper.GetCompletedTasksCount() <= 0) AvailableTasksPosition = new Vector3(61, 0, 0);
        if (DataHelper.GetAvailableTasksCount() <= 0) CompletedTasksPosition = new Vector3(58, 0, 0);
    }

    /// <summary>
    /// An endless loop that refreshes the task timer and the competition timer every second until
    /// the coroutine runner stops it.
    /// </summary>
    IEnumerator UpdateCoroutine()
    {
        while (true)
        {
            UpdateData();
            yield return new WaitForSeconds(1f);
        }
    }

    void UpdateData()
    {
        // TaskManager.Time is formatted as a duration in seconds, with a space as separator.
        TasksRefreshTime = Helper.SecondsToString(Core.Game.TaskManager.Time, " ");
        UpdateCompetition();
    }

    void CompetitionChangedHandler()
    {
        UpdateCompetition();
    }

    void UpdateCompetition()
    {
        // The value is treated as seconds left. Zero or less hides the timer, but the text is
        // still formatted.
        var time = DataHelper.GetNotCompletedCompetitions();
        ShowCompetitionTimer = time > 0;
        CompetitionTime = Helper.SecondsToString(time, " ");
    }
}
