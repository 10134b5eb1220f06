/*
 * Drives a fixed, ordered list of quest-backed tutorial stages and relays game, panel, mail and
 * view events to them through its own instance events. Activate rebuilds the stage list and
 * resubscribes to the game sources. It then works out whether any stage is still pending and runs
 * the first stage whose CheckAndRun returns true. Stages later call NextStage, which resumes
 * scanning after stageCounter. The ForceTutorialFinished flag is shared state: it gates advisor
 * updates in Update, toggles the notifications widget and raises the static TutorialFinished
 * event. A separate handler watches the hero-level popup and points an arrow at its button.
 */
using System;
using System.Collections.Generic;
using Braredex.Vikings.Server.API;
using UnityEngine;

/// <summary>
/// The class definition of tutorial manager.
/// </summary>
public class TutorialManager : MonoBehaviour
{
    /// <summary>
    /// The tutorial finished event.
    /// </summary>
    public static event EmptyHandler TutorialFinished;

    /// <summary>
    /// Quest id read by VipTutorialStage as its QuestId.
    /// </summary>
    public const int VIP_QUEST_ID = 986;

    /// <summary>
    /// The panel opened event, occured right after panel opens.
    /// </summary>
    public event ParameterHandler<DynamicControl> PanelOpened;

    /// <summary>
    /// The panel closed event, occured right after panel closes.
    /// </summary>
    public event ParameterHandler<DynamicControl> PanelClosed;

    /// <summary>
    /// The build queue event, occured right after build process command has came to client.
    /// </summary>
    public event Parameter3Handler<UpdateTypes, int, List<int>> BuildQueueChanged;

    /// <summary>
    /// The research queue event, occured right after research process command has came to client.
    /// </summary>
    public event Parameter2Handler<UpdateTypes, List<int>> ResearchQueueChanged;

    /// <summary>
    /// The units queue event, occured right after units training process command has came to client.
    /// </summary>
    public event Parameter3Handler<UpdateTypes, int, List<int>> UnitsQueueChanged;

    /// <summary>
    /// The event occurs when user receives a mail.
    /// </summary>
    public event ParameterHandler<Data.MailReportEventData> MailAdd;

    /// <summary>
    /// March queue event.
    /// </summary>
    public event Parameter3Handler<UpdateTypes, int, List<int>> MarchQueueChanged;

    /// <summary>
    /// Occurs when logged in city does not belong to current player.
    /// </summary>
    public event EmptyHandler ViewChanged;

    /// <summary>
    /// Gets manager instance.
    /// </summary>
    public static TutorialManager Instance { get; private set; }

    /// <summary>
    /// Set true only when StartTutorial finds a stage to run; cleared when the stage list is
    /// exhausted or the game stops.
    /// </summary>
    private bool _isTutorialActive;

    /// <summary>
    /// Starts true, so a first assignment of true does not raise TutorialFinished; only a change
    /// from false to true does.
    /// </summary>
    private bool _forceTutorialFinished = true;
    /// <summary>
    /// Gets or sets value indicating whether tutorial is finished.
    /// </summary>
    public bool ForceTutorialFinished
    {
        get { return _forceTutorialFinished; }
        private set
        {
            // The static event fires only on a transition to true with a subscriber: false then
            // true fires once, true then true fires nothing.
            if(_forceTutorialFinished != value && value && TutorialFinished != null)
                TutorialFinished();
            _forceTutorialFinished = value;
            // The notifications widget is shown only while the tutorial is unfinished.
            Ngui.gui.NotificationsWidget.Visible = !_forceTutorialFinished;
        }
    }

    /// <summary>
    /// Gets value indicating whether tutorial is active.
    /// </summary>
    public bool IsTutorialActive { get { return _isTutorialActive; } }

    /// <summary>
    /// The panel opened internal handler.
    /// </summary>
    /// <param name="panel">The panel.</param>
    private void InternalPanelOpenedHandler(DynamicControl panel)
    {
        // Each internal handler forwards a source event to the manager's own event, so stages
        // subscribe here rather than to each source, and ClearEvents can drop every stage handler
        // in one place.
        if(PanelOpened != null)
            PanelOpened(panel);
    }

    /// <summary>
    /// The panel closed internal handler.
    /// </summary>
    /// <param name="panel">The panel.</param>
    private void InternalPanelClosedHandler(DynamicControl panel)
    {
        if(PanelClosed != null)
            PanelClosed(panel);
    }

    private void InternalBuildQueueChangedHandler(UpdateTypes type, int cityId, List<int> list)
    {
        if(BuildQueueChanged != null)
            BuildQueueChanged(type, cityId, list);
    }

    private void InternalResearchQueueChangedHandler(UpdateTypes type, List<int> list)
    {
        if(ResearchQueueChanged != null)
            ResearchQueueChanged(type, list);
    }

    private void InternalUnitsQueueChangedHandler(UpdateTypes type, int cityId, List<int> list)
    {
        if(UnitsQueueChanged != null)
            UnitsQueueChanged(type, cityId, list);
    }

    private void InternalViewChangedHandler()
    {
        if(ViewChanged != null)
            ViewChanged();
    }

    private void InternalMailAddHandler(Data.MailReportEventData data)
    {
        if(MailAdd != null)
            MailAdd(data);
    }

    private void InternalMarchQueueChangedHandler(UpdateTypes type, int cityId, List<int> list)
    {
        if(MarchQueueChanged != null)
            MarchQueueChanged(type, cityId, list);
    }

    private void GameStoppedHandler()
    {
        // Drops source subscriptions and stage handlers; setting the flag to false here raises no
        // TutorialFinished and makes Update skip the advisor.
        UnsubscribeEvents();
        ForceTutorialFinished = false;
        _isTutorialActive = false;
    }

    /// <summary>
    /// The awake.
    /// </summary>
    private void Awake()
    {
        // Stages reach the manager through Instance, so it must be set before any stage runs.
        Instance = this;
    }

    public BuildingView buildingOnWatch;

    /// <summary>
    /// Only one advisor is driven at a time; Update ticks it each frame once the tutorial is
    /// finished.
    /// </summary>
    private IAdvisor activeAdvisor;

    /// <summary>
    /// Static shared advisor instances that can be handed to SetActiveAdvisor.
    /// </summary>
    public static BuildAdvisor BuildAdvisor = new BuildAdvisor();

    /// <summary>
    /// Starts the new advisor right away; passing null leaves nothing for Update to tick.
    /// </summary>
    public void SetActiveAdvisor(IAdvisor advisor)
    {
        activeAdvisor = advisor;
        if (activeAdvisor != null)
            activeAdvisor.Start();
    }

    public static TrainAdvisor TrainAdvisor = new TrainAdvisor();

    public static BuildingMultiUpgradeAdvisor BuildingMultiUpgradeAdvisor = new BuildingMultiUpgradeAdvisor();

    public static ResearchAdvisor ResearchAdvisor = new ResearchAdvisor();

    /// <summary>
    /// The update.
    /// </summary>
    private void Update()
    {
        // Advisors run only once the tutorial is finished; while a stage is pending the flag is
        // false and this returns early.
        if (!ForceTutorialFinished)
            return;

        if(activeAdvisor != null)
            activeAdvisor.UpdateAdvisor();
    }

    /// <summary>
    /// Check tutorial stages and set flag ForceTutorialFinished
    /// </summary>
    public void Check()
    {
        // Uses each stage's Check rather than CheckAndRun, so no steps start; one pending stage is
        // enough to mark the tutorial unfinished.
        foreach (var stage in Stages)
        {
            if (stage.Check())
            { 
                ForceTutorialFinished = false;
                return;
            }
        }
        ForceTutorialFinished = true;
    }

    /// <summary>
    /// Fill tutorial stages 
    /// </summary>
    private void FillStages()
    {
        // Order matters: StartTutorial and NextStage walk this list by index, and the VIP stage,
        // added last, ends the tutorial through NextStage.
        Stages.Add(new BuildFarmTutorialStage());
        Stages.Add(new BuildLumberMillTutorialStage());
        Stages.Add(new StartResearchTutorialStage());
        Stages.Add(new BuildQuarryTutorialStage());
        Stages.Add(new BuildMineTutorialStage());
        Stages.Add(new BuildBarracksTutorialStage());
        Stages.Add(new TrainUnitsTutorialStage());
        Stages.Add(new SendMarchTutoiralStage());
        Stages.Add(new ViewReportTutorialStage());
        Stages.Add(new VipTutorialStage());
    }

    /// <summary>
    /// Prepare events.
    /// </summary>
    private void PrepareEvents()
    {
        // Each subscription is removed before being added, so repeated Activate calls leave
        // exactly one handler per source.
        PanelManager.Instance.PanelOpened -= InternalPanelOpenedHandler;
        PanelManager.Instance.PanelOpened += InternalPanelOpenedHandler;
        PanelManager.Instance.PanelClosed -= InternalPanelClosedHandler;
        PanelManager.Instance.PanelClosed += InternalPanelClosedHandler;
        Core.Game.BuildingManager.QueueChanged -= InternalBuildQueueChangedHandler;
        Core.Game.BuildingManager.QueueChanged += InternalBuildQueueChangedHandler;
        ViewSwitcher.Instance.Changed -= InternalViewChangedHandler;
        ViewSwitcher.Instance.Changed += InternalViewChangedHandler;
        Core.Game.ResearchManager.QueueChanged -= InternalResearchQueueChangedHandler;
        Core.Game.ResearchManager.QueueChanged += InternalResearchQueueChangedHandler;
        Core.Game.UnitsManager.QueueChanged -= InternalUnitsQueueChangedHandler;
        Core.Game.UnitsManager.QueueChanged += InternalUnitsQueueChangedHandler;
        Core.Server.Mail.MailAdd -= InternalMailAddHandler;
        Core.Server.Mail.MailAdd += InternalMailAddHandler;
        Core.Game.MarchManager.QueueChanged -= InternalMarchQueueChangedHandler;
        Core.Game.MarchManager.QueueChanged += InternalMarchQueueChangedHandler;
        Core.Game.GameStopped -= GameStoppedHandler;
        Core.Game.GameStopped += GameStoppedHandler;
        // Clearing the manager's own events here, before StartTutorial runs, drops handlers left
        // by stages of an earlier run while keeping those that stages add afterwards.
        ClearEvents();

    }

    private void UnsubscribeEvents()
    {
        // Mirrors PrepareEvents without the re-adds; used when no stage remains or the game stops.
        PanelManager.Instance.PanelOpened -= InternalPanelOpenedHandler;
        PanelManager.Instance.PanelClosed -= InternalPanelClosedHandler;
        Core.Game.BuildingManager.QueueChanged -= InternalBuildQueueChangedHandler;
        ViewSwitcher.Instance.Changed -= InternalViewChangedHandler;
        Core.Game.ResearchManager.QueueChanged -= InternalResearchQueueChangedHandler;
        Core.Game.UnitsManager.QueueChanged -= InternalUnitsQueueChangedHandler;
        Core.Server.Mail.MailAdd -= InternalMailAddHandler;
        Core.Game.MarchManager.QueueChanged -= InternalMarchQueueChangedHandler;
        Core.Game.GameStopped -= GameStoppedHandler;
        ClearEvents();
    }

    private void ClearEvents()
    {
        PanelOpened = null;
        PanelClosed = null;
        BuildQueueChanged = null;
        ResearchQueueChanged = null;
        UnitsQueueChanged = null;
        MailAdd = null;
        ViewChanged = null;
    }

    /// <summary>
    /// Activate tutorial.
    /// </summary>
    public void Activate()
    {
        // Cleared before FillStages so a second activation does not duplicate stages;
        // PrepareEvents must come before StartTutorial because running stages subscribe to the
        // manager's events.
        Stages.Clear();
        Ngui.gui.InputBlockerPanel.ClearActions();
        TutorialScreenManager.ClearActiveScreens();
        FillStages();
        PrepareEvents();
        // Check sets the flag from stage state before StartTutorial may override it.
        Check();
        StartTutorial();
    }

    #region Tutorial Stages

    /// <summary>
    /// Stages in run order; stageCounter holds the index of the stage last tried, and -1 before any
    /// has been tried.
    /// </summary>
    private List<TutorialStage> Stages = new List<TutorialStage>();
    private int stageCounter = -1;

    /// <summary>
    /// Start tutorial
    /// </summary>
    private void StartTutorial()
    {
        // Removed first so a restarted tutorial does not attach the hero-level handler twice.
        Ngui.gui.NewHeroLevel.VisibleChanged -= HeroLevelPanelShowed;

        stageCounter = -1;
        TutorialScreenManager.Show(TutorialScreenManager.EmptyTutorialScreen);
        foreach (var stage in Stages)
        {
            // Incremented before CheckAndRun, so on return stageCounter equals the index of the
            // running stage.
            stageCounter++;
            if (stage.CheckAndRun())
            {
                ForceTutorialFinished = false;
                _isTutorialActive = true;
                Ngui.gui.NewHeroLevel.VisibleChanged += new EventHandler(HeroLevelPanelShowed);
                return;
            }
        }
        // No stage wanted to run, so the manager disconnects from all sources and marks the
        // tutorial finished.
        UnsubscribeEvents();
        ForceTutorialFinished = true;
        _isTutorialActive = false;
    }
    /// <summary>
    /// Show next iterested stage
    /// </summary>
    public void NextStage()
    {
        // Example with ten stages and stageCounter 7: stages 8 and 9 are tried. If neither runs,
        // the loop leaves stageCounter at 9 and the recursive call takes the else branch, ending
        // the tutorial.
        if (stageCounter < Stages.Count - 1)
        {
            for (int i = stageCounter + 1; i < Stages.Count; ++i)
            {
                stageCounter++;
                if (Stages[i].CheckAndRun())
                    return;
            }
            NextStage();
        }
        else
        {
            // End of the list: stop watching the hero-level popup and mark the tutorial finished,
            // which raises TutorialFinished on a change from false to true.
            Ngui.gui.NewHeroLevel.VisibleChanged -= HeroLevelPanelShowed;

            TutorialScreenManager.Show(TutorialScreenManager.EmptyTutorialScreen);
            ForceTutorialFinished = true;
            _isTutorialActive = false;
        }
    }

    #endregion

    /// <summary>
    /// Poping up experience widget can reload tutorial. Wait until panel has been resized and focus on add hero level button
    /// </summary>
    private void HeroLevelPanelShowed(object sender, EventArgs args)
    {
        // Cancels any pending wait under the same key, so each visibility change restarts the
        // 4-second delay instead of stacking waits.
        Helper.StopWait("TutorialManaer.HeroLevelPanelShowedWaiter");
        if (Ngui.gui.NewHeroLevel.Visible)
        {
            // Input is blocked while the popup settles; the forced screen is released if the popup
            // hides.
            TutorialScreenManager.ForceShow(TutorialScreenManager.TransparentSolidBlockedScreen);
            Helper.Wait(4f, HeroLevelPanelShowedWaiter, "TutorialManaer.HeroLevelPanelShowedWaiter");
        }
        else
        {
            TutorialScreenManager.UnlockForceScreen();
        }
    }

    /// <summary>
    /// Focus on add hero level button
    /// </summary>
    private void HeroLevelPanelShowedWaiter()
    {
        // Rechecked after the delay because the popup may have closed in the meantime.
        if (Ngui.gui.NewHeroLevel.Visible)
        {
            UIWidget w = null;
            // The popup's WideVisible state decides which of its two buttons is targeted.
            if (Ngui.gui.NewHeroLevel.WideVisible)
            {
                if (Ngui.gui.NewHeroLevel.WideButton == null)
                {
                    TutorialHelper.ErrorHandler("Can't find wide button GO on HeroLevelPanel");
                    return;
                }
                w = Ngui.gui.NewHeroLevel.WideButton.GetComponent<UIWidget>();
            }
            else
            {
                if (Ngui.gui.NewHeroLevel.HighButton == null)
                {
                    TutorialHelper.ErrorHandler("Can't find high button GO on HeroLevelPanel");
                    return;
                }
                w = Ngui.gui.NewHeroLevel.HighButton.GetComponent<UIWidget>();
            }

            if (w == null)
            {
                TutorialHelper.ErrorHandler("Can't find button on HeroLevelPanel");
                return;
            }

            var viewportPos = TutorialHelper.GetViewportPosFromWidget(w);
            // The arrow is turned 180 degrees about z before being placed over the chosen button's
            // viewport position.
            TutorialScreenManager.NewHeroLevelScreen.ForceArrowRotation(new Vector3(0, 0, 180));
            TutorialScreenManager.NewHeroLevelScreen.UpdatePosition(viewportPos);
            TutorialScreenManager.NewHeroLevelScreen.UpdateTargetGameObject(w.gameObject);
            TutorialScreenManager.ForceShow(TutorialScreenManager.NewHeroLevelScreen);
        }
        else
        {
            TutorialScreenManager.UnlockForceScreen();
        }
    }
}
