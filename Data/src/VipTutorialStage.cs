/*
 * Runs the last tutorial stage around the VIP quest, whose dictionary entry decides the path. If
 * the entry is disabled, a final dialog leads straight to Finish. Otherwise a gift dialog asks the
 * server to close the quest, and the next opened panel must be the VIP new-level dialog. Its close
 * button is spotlighted after a three-second wait, and the next panel close brings the final
 * dialog. Because this is the last stage, Finish makes NextStage end the tutorial.
 */
using Braredex.Vikings.Server.API;
using UnityEngine;
using Braredex.Vikings.Server.API.Dictionary;

public class VipTutorialStage : TutorialStage
{
    public override int QuestId
    {
        get { return TutorialManager.VIP_QUEST_ID; }
    }

    public override bool IsTaskInProgress
    {
        get { return false; }
    }

    public override void StartTaskSteps()
    {
        base.StartTaskSteps();
        DictionaryInfo.QuestBase questBase;
        // A quest that is present but disabled skips the VIP dialogs and shows only the final
        // step.
        if (Core.Game.Dictionary.Quests.TryGetValue(QuestId, out questBase) && !questBase.Enabled)
        {
            TutorialScreenManager.DialogTutorialScreen.Update(Language.Tutorial.FinalStep, Language.Common.Complete,
                () =>
                {
                    TutorialScreenManager.Show(TutorialScreenManager.ShadedTutorialScreen);
                    Finish();
                });
            TutorialScreenManager.Show(TutorialScreenManager.DialogTutorialScreen);
            return;
        }

        TutorialScreenManager.DialogTutorialScreen.Update(Language.Tutorial.LordGodsFavorYouForSuccessfulCompletionOfInitialTasksYouGetASpecialGiftVIPStatusFor1DayUseItWisely, Language.Common.Next, delegate
        {
            TutorialScreenManager.Show(TutorialScreenManager.ShadedTutorialScreen);
            //ask server to close quest
            Core.Server.Quest.ClientClose(QuestId);

            // The panel opened after the close request is expected to be the VIP new-level dialog.
            TutorialManager.Instance.PanelOpened += FocusOnCloseVipDialog;
        });
        TutorialScreenManager.Show(TutorialScreenManager.DialogTutorialScreen);
    }

    public override void StartTaskInProgressSteps()
    {
        base.StartTaskInProgressSteps();
    }

    public override void StartRewardSteps()
    {
        Finish();
    }

    public override bool Check()
    {
        if (Core.Game.User.Quests.GetQuestStatus(QuestId) == QuestStatus.Active)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// A missing or disabled dictionary entry returns true without running any steps, so the
    /// manager stops scanning at this stage.
    /// </summary>
    public override bool CheckAndRun()
    {
        DictionaryInfo.QuestBase questBase;
        if (!Core.Game.Dictionary.Quests.TryGetValue(QuestId, out questBase) || !questBase.Enabled)
            return true;

        var status = Core.Game.User.Quests.GetQuestStatus(QuestId);

        switch (status)
        {
            case QuestStatus.Active:
                if (IsTaskInProgress)
                    StartTaskInProgressSteps();
                else
                    StartTaskSteps();
                return true;
            // Completed calls Finish through StartRewardSteps and returns false, as the report
            // stage does.
            case QuestStatus.Completed:
                StartRewardSteps();
                return false;
            case QuestStatus.Closed:
                return false;
            default:
                return false;
        }
    }

    private void FocusOnCloseVipDialog(DynamicControl panel)
    {
        TutorialManager.Instance.PanelOpened -= FocusOnCloseVipDialog;

        var vipPanel = panel as VipAccountNewLevelDialog;
        if (vipPanel == null)
        {
            TutorialHelper.ErrorHandler("panel is not vip account new level dialog");
            return;
        }

        TutorialScreenManager.Show(TutorialScreenManager.TransparentSolidBlockedScreen);
        // Input stays blocked for three seconds before the close button is located; the key names
        // this wait.
        Helper.Wait(3, NewVipLevelPanelShowedWaiter, "VipTutorialStage.NewVipLevelPanelShowedWaiter");
    }

    private void NewVipLevelPanelShowedWaiter()
    {
        // The active panel is read again because the dialog may have closed during the wait.
        var vipPanel = PanelManager.Instance.ActivePanel as VipAccountNewLevelDialog;
        if (vipPanel == null)
        {
            TutorialHelper.ErrorHandler(" no panel or panel is not vip account new level dialog");
            return;
        }

        var vipContent = vipPanel.FindChild<VipAccountNewLevelContent>();
        UIWidget w = null;
        if (vipContent.CloseButtonGameObject == null)
        {
            TutorialHelper.ErrorHandler("no close button game object in vip new level dialog");
            return;
        }
            w = vipContent.CloseButtonGameObject.GetComponent<UIWidget>();

        if (w == null)
        {
            TutorialHelper.ErrorHandler("no widget component on close button game object in vip new level dialog");
            return;
        }

        var viewportPos = TutorialHelper.GetViewportPosFromWidget(w);
        // The arrow is turned 180 degrees about z before being placed over the close button.
        TutorialScreenManager.SpotRectBorderScreen.ForceArrowRotation(new Vector3(0, 0, 180));
        TutorialScreenManager.SpotRectBorderScreen.UpdatePosition(viewportPos);
        TutorialScreenManager.SpotRectBorderScreen.UpdateTargetGameObject(w.gameObject);
        TutorialScreenManager.Show(TutorialScreenManager.SpotRectBorderScreen);

        // Whichever panel closes next brings up the final dialog.
        TutorialManager.Instance.PanelClosed += ShowFinalDialog;
    }



    private void ShowFinalDialog(DynamicControl panel)
    {
        TutorialManager.Instance.PanelClosed -= ShowFinalDialog;

        TutorialScreenManager.DialogTutorialScreen.Update(Language.Tutorial.FinalStep, Language.Common.Complete,
                () =>
                {
                    TutorialScreenManager.Show(TutorialScreenManager.ShadedTutorialScreen);
                    // As the last stage in the list, Finish lets NextStage end the tutorial and
                    // raise TutorialFinished if it was unfinished.
                    Finish();
                });
        TutorialScreenManager.Show(TutorialScreenManager.DialogTutorialScreen);
    }
}
