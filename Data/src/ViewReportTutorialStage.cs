/*
 * Runs the report-viewing tutorial stage as a chain of steps, each a handler that subscribes to a
 * TutorialManager event or a delayed callback and usually unsubscribes itself when it fires. From
 * the city view it shows a report dialog and spotlights the mail button. It then waits for a panel
 * to open, highlights the reports tab, waits for a mail to be added, highlights the first report
 * and points at the mail panel's close button. On close it leads to the quest panel to take the
 * previous quest's reward, then shows the acquaintance dialog. When that dialog closes, it asks
 * the server to close this quest and moves on.
 */
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class ViewReportTutorialStage: TutorialStage
{
    public override int QuestId
    {
        get { return 975; }
    }

    private int previousQuestId
    {
        get { return 974; }
    }

    /// <summary>
    /// True when the previous quest is closed and this one is active; CheckAndRun then skips the
    /// report steps and opens the acquaintance dialog directly.
    /// </summary>
    public override bool IsTaskInProgress
    {
        get
        {
            return Core.Game.User.Quests.GetQuestStatus(previousQuestId) == QuestStatus.Closed
                && Core.Game.User.Quests.GetQuestStatus(QuestId) == QuestStatus.Active;
        }
    }

    public override void StartTaskSteps()
    {
        base.StartTaskSteps();
        if (Core.Game.User.Quests.GetQuestStatus(previousQuestId) == QuestStatus.Closed)
            Finish();
        // Outside the city the location is changed first, and the dialog waits for the view
        // switch; the handler stays attached until its delayed step runs.
        if (Core.GuiManager.GuiLocation != GUILocationType.City)
        {
            Core.GuiManager.ChangeLocation(GUILocationType.City);
            ViewSwitcher.Instance.Changed += ShowFirstDialog;
        }
        else
            ShowFirstDialog();
    }

    public override void StartTaskInProgressSteps()
    {
        base.StartTaskInProgressSteps();
        ShowBeforeAcuqaintanceDialog();
    }

    /// <summary>
    /// A completed quest needs no steps here; the stage hands off to the next one at once.
    /// </summary>
    public override void StartRewardSteps()
    {
        TutorialScreenManager.Show(TutorialScreenManager.EmptyTutorialScreen);
        Finish();
    }

    /// <summary>
    /// Unlike the base Check, only an active quest counts as pending here, not a completed but
    /// unclosed one.
    /// </summary>
    public override bool Check()
    {
        if(Core.Game.User.Quests.GetQuestStatus(QuestId) == QuestStatus.Active)
        {
            return true;
        }
        return false;
    }

    public override bool CheckAndRun()
    {
        var status = Core.Game.User.Quests.GetQuestStatus(QuestId);

        switch (status)
        {
            case QuestStatus.Active:
                if(IsTaskInProgress)
                    StartTaskInProgressSteps();
                else
                    StartTaskSteps();
                return true;
            // Completed runs StartRewardSteps, which already calls Finish and so NextStage, and
            // then returns false, where the base returns true.
            case QuestStatus.Completed:
                StartRewardSteps();
                return false;
            case QuestStatus.Closed:
                return false;
            default:
                return false;
        }
    }

    private void ShowFirstDialog()
    {
        // Changed may fire for a switch that is not to the city; the dialog is shown only once the
        // city view is current.
        if (Core.GuiManager.GuiLocation != GUILocationType.City)
            return;
        TutorialScreenManager.Show(TutorialScreenManager.TransparentSolidBlockedScreen);
        // A blocking screen covers the 0.35-second delay so no input lands before the dialog
        // appears.
        Helper.Wait(.35f, delegate()
        {
            ViewSwitcher.Instance.Changed -= ShowFirstDialog;
            TutorialScreenManager.DialogTutorialScreen.Update(Language.Tutorial.N10_1YouGetReportRightAwayAfterBattle,Language.Common.GoOn, delegate
            {
                FocusOnMailButton();
            });
            TutorialScreenManager.Show(TutorialScreenManager.DialogTutorialScreen);
        });
    }

    private void FocusOnMailButton()
    {
        // The spotlight is sized from the background widget, while the mail button itself is the
        // click target.
        var mailsWidget = Ngui.gui.BottomPanel.MailsButtonGameObject.GetComponent<UIWidget>();
        var backgroundWidget = Ngui.gui.BottomPanel.MailsButtonBackgroundGameObject.GetComponent<UIWidget>();

        var viewportPos = TutorialHelper.GetViewportPosFromWidget(backgroundWidget);

        TutorialScreenManager.SpotRoundBorderScreen.UpdatePosition(viewportPos);
        TutorialScreenManager.SpotRoundBorderScreen.UpdateTargetGameObject(mailsWidget.gameObject);
        
        TutorialScreenManager.Show(TutorialScreenManager.SpotRoundBorderScreen);

        // The viewport z and w act as fractions of the screen: z of 0.1 on a 1920-pixel-wide
        // screen gives an effect width of 192.
        Ngui.gui.InputBlockerPanel.AnimationEffectWidth = (int)(Screen.width * viewportPos.z);
        Ngui.gui.InputBlockerPanel.AnimationEffectHeight = (int)(Screen.height * viewportPos.w);

        // The next panel opened is captured and passed on for the reports-tab step.
        TutorialManager.Instance.PanelOpened += ShowTapOnReportTabDialog;
    }

    private void ShowTapOnReportTabDialog(DynamicControl panel)
    {
        TutorialManager.Instance.PanelOpened -= ShowTapOnReportTabDialog;
        TutorialScreenManager.DialogTutorialScreen.Update(Language.Tutorial.N10_6ReportsAreDisplayedInMail, Language.Common.GoOn, delegate
        {
            FocusOnReportTabButton(panel);
        });
        TutorialScreenManager.Show(TutorialScreenManager.DialogTutorialScreen);
    }

    private void FocusOnReportTabButton(DynamicControl panel)
    {
        // The captured panel is checked here, after the dialog, because any panel opening could
        // have triggered the event.
        var mailPanel = panel as MailPanel;
        if(mailPanel == null)
        {
            TutorialHelper.ErrorHandler("panel is not mail panel");
            return;
        }

        var tail = mailPanel.FindChild<TabControl>();
        // The tab button at index 1 of the mail panel's tab control is the one highlighted.
        var tabButton = tail.GetTabButton(1);

        var w = tabButton.UIWidget;

        var viewportPos = TutorialHelper.GetViewportPosFromWidget(w);

        TutorialScreenManager.SpotRectBorderScreen.UpdatePosition(viewportPos);
        TutorialScreenManager.SpotRectBorderScreen.UpdateTargetGameObject(w.gameObject);
        // The extra action shades the screen and then clears itself, so it fires only once.
        TutorialScreenManager.SpotRectBorderScreen.UpdateAdditionalAction(delegate
        {
            TutorialScreenManager.Show(TutorialScreenManager.ShadedTutorialScreen);
            TutorialScreenManager.SpotRectBorderScreen.UpdateAdditionalAction(null);
        });
        
        TutorialScreenManager.Show(TutorialScreenManager.SpotRectBorderScreen);
        // The next MailAdd event moves the chain on to highlighting a report.
        TutorialManager.Instance.MailAdd += MailAddHandler;
    }

    private void MailAddHandler(Data.MailReportEventData data)
    {
        TutorialManager.Instance.MailAdd -= MailAddHandler;
        TutorialScreenManager.Show(TutorialScreenManager.ShadedTutorialScreen);
        // The report list is read two frames after the event, from whichever panel is active then.
        Helper.WaitFrame(2, delegate
        {
            var mailPanel = PanelManager.Instance.ActivePanel as MailPanel;
            if (mailPanel == null)
            {
                TutorialHelper.ErrorHandler("panel is not mail panel");
                return;
            }

            var tail = mailPanel.FindChild<TabControl>();
            var reportContent = tail.FindChild<ReportMailContent>();
            var reportMailList = reportContent.FindChild<ReportMailList>();
            var scroll = reportMailList.FindChild<Scroll>();

            // Only the first report item is highlighted; an empty list stops the chain with an
            // error.
            var mailItems = scroll.GetChilds<ReportMailListItem>();
            if(mailItems == null || mailItems.Count == 0)
            {
                TutorialHelper.ErrorHandler("no mail items in report mail content");
                return;
            }
            var w = mailItems[0].UIWidget;

            var viewportPos = TutorialHelper.GetViewportPosFromWidget(w);

            TutorialScreenManager.SpotRectBorderScreen.UpdatePosition(viewportPos);
            TutorialScreenManager.SpotRectBorderScreen.UpdateTargetGameObject(w.gameObject);
            TutorialScreenManager.SpotRectBorderScreen.UpdateAdditionalAction(ShowInReportDialog);
        
            TutorialScreenManager.Show(TutorialScreenManager.SpotRectBorderScreen);
        });
    }

    private void ShowInReportDialog()
    {
        // Cleared first so the spot screen does not reopen this dialog.
        TutorialScreenManager.SpotRectBorderScreen.UpdateAdditionalAction(null);
        TutorialScreenManager.DialogTutorialScreen.Update(Language.Tutorial.N10_14ExamineAndAnalyseYourReports,Language.Common.GoOn, delegate()
        {
            var mailPanel = PanelManager.Instance.ActivePanel as MailPanel;
            if (mailPanel == null)
            {
                TutorialHelper.ErrorHandler("panel is not mail panel");
                return;
            }

            var panelCaption = mailPanel.FindChild<PanelCaptionControl>();
            if (panelCaption.CloseButtonGameObject == null)
            {
                TutorialHelper.ErrorHandler("can't find close button in panel caption");
                return;
            }

            var targetWidget = panelCaption.CloseButtonGameObject.GetComponent<UIWidget>();

            var viewportPos = TutorialHelper.GetViewportPosFromWidget(targetWidget);
            TutorialScreenManager.TransparentObjectBlockedScreen.UpdatePosition(viewportPos);
            TutorialScreenManager.TransparentObjectBlockedScreen.UpdateTargetGameObject(targetWidget.gameObject);

            TutorialScreenManager.Show(TutorialScreenManager.TransparentObjectBlockedScreen);

            // Subscribed before the wait, so any panel closing moves the chain on to the quest
            // button.
            TutorialManager.Instance.PanelClosed += FocusOnQuestButton;

            // After one second, if the mail panel is still open, the same spot switches to the
            // arrow variant of the blocking screen.
            Helper.Wait(1, delegate()
            {
                if (PanelManager.Instance.ActivePanel is MailPanel)
                {
                    TutorialScreenManager.TransparentObjectBlockedWithArrowScreen.UpdatePosition(viewportPos);
                    TutorialScreenManager.TransparentObjectBlockedWithArrowScreen.UpdateTargetGameObject(targetWidget.gameObject);
                    TutorialScreenManager.Show(TutorialScreenManager.TransparentObjectBlockedWithArrowScreen);
                }
            });
        });
        TutorialScreenManager.Show(TutorialScreenManager.DialogTutorialScreen);
    }

    private void FocusOnQuestButton(DynamicControl panel)
    {
        TutorialManager.Instance.PanelClosed -= FocusOnQuestButton;
        TutorialHelper.FocusOnQuestButton();
        TutorialManager.Instance.PanelOpened += FocusOnTakeRewardButton;
    }

    private void FocusOnTakeRewardButton(DynamicControl panel)
    {
        TutorialManager.Instance.PanelOpened -= FocusOnTakeRewardButton;
        TutorialScreenManager.SpotRectBorderScreen.UpdateAdditionalAction(delegate
        {
            TutorialScreenManager.SpotRectBorderScreen.UpdateAdditionalAction(null);
            TutorialScreenManager.DialogTutorialScreen.Update(Language.Tutorial.N10_26PlunderIsWayToGetResources, Language.Common.GoOn, ShowBeforeAcuqaintanceDialog);
            TutorialScreenManager.Show(TutorialScreenManager.DialogTutorialScreen);
        });
        // The reward targeted is the previous quest's, not this one's; the extra action set above
        // shows the plunder dialog, which leads to the acquaintance dialog.
        TutorialHelper.FocusOnTakeRewardButton(panel, previousQuestId);
    }

    private void ShowBeforeAcuqaintanceDialog()
    {
        // All panels are closed first, so the acquaintance dialog opens on its own and its close
        // ends the stage.
        PanelManager.CloseAll();
        TutorialScreenManager.DialogTutorialScreen.Update(Language.Tutorial.BeforeAcquaintanceWithPlayerDialog, Language.Common.GoOn, delegate
        {
            TutorialScreenManager.Show(TutorialScreenManager.EmptyTutorialScreen);
            PanelManager.LetGetAcquainted();
            TutorialManager.Instance.PanelClosed += FinishQuest;
        });
        TutorialScreenManager.Show(TutorialScreenManager.DialogTutorialScreen);
    }

    private void FinishQuest(DynamicControl panel)
    {
        // Closes of other panels are ignored, and the handler stays attached until the
        // acquaintance dialog itself closes.
        if (!(panel is LetGetAcquaintedDialog))
            return;
        TutorialManager.Instance.PanelClosed -= FinishQuest;
        // The server is asked to close the quest before Finish moves to the next stage.
        Core.Server.Quest.ClientClose(QuestId);
        TutorialScreenManager.Show(TutorialScreenManager.EmptyTutorialScreen);
        Finish();
    }
}
