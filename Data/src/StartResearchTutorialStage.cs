/*
 * Guides the player through a first research: the quest list and the quest's start button, the
 * academy building, the FastWork research class, the FastWork item in the tree and its start
 * button, then a boost and the quest reward. Each handler unsubscribes itself and subscribes the
 * next one, so the steps run in a fixed chain. _itemContent keeps the research item panel from the
 * start step to the boost step. A resumed stage, with a research already queued, skips ahead to
 * the boost and then to the quest button.
 */
using Data;
using Braredex.Vikings.Server.API.Dictionary;
using System.Collections.Generic;
using UnityEngine;

public class StartResearchTutorialStage : TutorialStage
{
    public override int QuestId
    {
        get { return 347; }
    }
    public override bool IsTaskInProgress
    {
        get { return Core.Game.User.ResearchQueue.Count > 0; }
    }

    ResearchItemContent _itemContent;

    public override void StartTaskSteps()
    {
        base.StartTaskSteps();

        if (PanelManager.Instance.ActivePanel is QuestListPanel)
        {
            FocusOnStartResearchQuest(PanelManager.Instance.ActivePanel);
        }
        else
        {
            TutorialHelper.FocusOnQuestButton();
            TutorialManager.Instance.PanelOpened += FocusOnStartResearchQuest;
        }
    }

    public override void StartTaskInProgressSteps()
    {
        base.StartTaskInProgressSteps();
        // A resumed stage goes straight to the free boost on the FastWork research in progress;
        // the next research queue change leads to the quest button.
        TutorialHelper.FocusOnResearchFreeBoostInProgressWidget(ResearchType.FastWork);
        TutorialManager.Instance.ResearchQueueChanged += FocusOnQuestButton;
    }

    public override void StartRewardSteps()
    {
        base.StartRewardSteps();
        TutorialHelper.FocusOnQuestButton();
        TutorialManager.Instance.PanelOpened += FocusOnTakeRewardButton;
    }

    void FocusOnStartResearchQuest(DynamicControl panel)
    {
        TutorialManager.Instance.PanelOpened -= FocusOnStartResearchQuest;
        // The next panel to open, the quest's own panel, gets its start button focused.
        TutorialManager.Instance.PanelOpened += FocusOnStartQuestButton;
        TutorialHelper.FocusOnQuestListItem(panel, QuestId);
    }

    void FocusOnStartQuestButton(DynamicControl panel)
    {
        TutorialManager.Instance.PanelOpened -= FocusOnStartQuestButton;
        TutorialHelper.FocusOnStartQuestButton(panel);
        // Closing that panel shows the dialog about the advantages of researches.
        TutorialManager.Instance.PanelClosed += ShowResearchDialog;
    }

    void ShowResearchDialog(DynamicControl panel)
    {
        TutorialScreenManager.Show(TutorialScreenManager.ShadedTutorialScreen);
        TutorialManager.Instance.PanelClosed -= ShowResearchDialog;
        TutorialScreenManager.DialogTutorialScreen.Update(
            Language.Tutorial.N4_7AdvantagesOfResearches,
            Language.Common.GoOn,
            FocusOnOracul
        );
        TutorialScreenManager.Show(TutorialScreenManager.DialogTutorialScreen);
    }

    void FocusOnOracul()
    {
        // The academy building is spotlighted, but a tap runs this fake action. It opens the
        // research panel for the current city directly, and then clears itself.
        TutorialScreenManager.SpotUnborderedScreen.UpdateFakeAction(() =>
        {
            PanelManager.OpenResearches(Core.Game.User.CurrentCityId, ResearchType.Academy);
            TutorialScreenManager.Show(TutorialScreenManager.ShadedTutorialScreen);
            TutorialScreenManager.SpotUnborderedScreen.UpdateFakeAction(null);
        });
        TutorialHelper.FocusOnBuildingOfType(DictionaryInfo.BuildingType.Academy);
        // The building panel that this opens goes to FocusOnResearchBlock.
        TutorialManager.Instance.PanelOpened += FocusOnResearchBlock;
    }

    void FocusOnResearchBlock(DynamicControl panel)
    {
        TutorialScreenManager.Show(TutorialScreenManager.ShadedTutorialScreen);
        TutorialManager.Instance.PanelOpened -= FocusOnResearchBlock;

        // A panel of any other type ends the chain without reporting an error.
        var buildingPanel = panel as BuildingPanel;
        if (buildingPanel == null)
            return;
        var buildingContent = buildingPanel.FindChild<BuildingContent>();
        var tab = buildingContent.FindChild<TabControl>();
        var researchContent = tab.FindChild<ResearchContent>();

        var classList = researchContent.FindChild<ResearchClassListContent>();
        var scroll = classList.FindChild<Scroll>();
        var researchClassListItems = scroll.GetChilds<ResearchClassListItem>();
        UIWidget btnWidget = null;
        ResearchClassListItem researchClassListItem = null;
        // Picks the first class item whose class is FastWork.
        foreach (var classListItem in researchClassListItems)
        {
            if (classListItem.Class != ResearchClass.FastWork)
                continue;
            researchClassListItem = classListItem;
            btnWidget = classListItem.UIWidget;
            break;
        }

        if (btnWidget == null)
        {
            TutorialHelper.ErrorHandler("no widget on research class list item");
            return;
        }

        // The spotlight rectangle comes from the item's tutorial rect object, while the click
        // target is the item's own widget.
        if (researchClassListItem.TutorialRectGameObject == null)
        {
            TutorialHelper.ErrorHandler("no tutorial rect object on research class list item");
            return;
        }

        var widget = researchClassListItem.TutorialRectGameObject.GetComponent<UIWidget>();

        if (widget == null)
        {
            TutorialHelper.ErrorHandler("no widget on tutorial rect object on research class list item");
            return;
        }

        var viewPortPos = TutorialHelper.GetViewportPosFromWidget(widget);

        TutorialScreenManager.SpotRectBorderScreen.UpdatePosition(viewPortPos);
        TutorialScreenManager.SpotRectBorderScreen.UpdateTargetGameObject(btnWidget.gameObject);
        TutorialScreenManager.Show(TutorialScreenManager.SpotRectBorderScreen);

        // Choosing the class raises ClassSelected with the tree content, which moves the chain to
        // the tree step.
        researchContent.ClassSelected += FocusOnResearchItemInTree;
        Ngui.gui.InputBlockerPanel.AnimationEffectWidth = (int)(Screen.width * viewPortPos.z);
        Ngui.gui.InputBlockerPanel.AnimationEffectHeight = (int)(Screen.height * viewPortPos.w);
    }

    void FocusOnResearchItemInTree(ResearchTreeContent treeContent)
    {
        TutorialScreenManager.Show(TutorialScreenManager.ShadedTutorialScreen);

        // The tree content's parent is used as the research content. The loop does not stop at a
        // match, so the last FastWork binding wins; if none is found, the method returns without
        // reporting.
        var researchContent = treeContent.Parent as ResearchContent;

        researchContent.ClassSelected -= FocusOnResearchItemInTree;
        var treeItem = treeContent.FindChild<ResearchTreeItem>();
        var contextBindings = treeItem.UIWidget.GetComponentsInChildren<ResearchContextBinding>();
        UIWidget researchBtn = null;
        foreach (var contextBinding in contextBindings)
        {
            if (contextBinding.ResearchType == ResearchType.FastWork)
            {
                researchBtn = contextBinding.GetComponent<UIWidget>();
            }
        }
        if (researchBtn == null)
        {
            return;
        }
        var viewportPos = TutorialHelper.GetViewportPosFromWidget(researchBtn);
        TutorialScreenManager.SpotRectBorderScreen.UpdatePosition(viewportPos);
        TutorialScreenManager.SpotRectBorderScreen.UpdateTargetGameObject(researchBtn.gameObject);
        TutorialScreenManager.Show(TutorialScreenManager.SpotRectBorderScreen);

        // Selecting the highlighted research raises ResearchSelected with the item panel.
        researchContent.ResearchSelected += FocusOnStartBtnInResearchItemPanel;
    }

    void FocusOnStartBtnInResearchItemPanel(ResearchItemContent itemContent)
    {
        // Kept so that the boost step can find this panel's progress block after the queue
        // changes.
        _itemContent = itemContent;
        var researchContent = itemContent.Parent as ResearchContent;

        researchContent.ResearchSelected -= FocusOnStartBtnInResearchItemPanel;
        var scroll = itemContent.FindChild<Scroll>();
        var improveBlock = scroll.FindChild<ResearchImproveBlock>();

        TutorialHelper.FocusOnStartForResourcesBtnInImproveBlock(improveBlock);
        // Starting the research changes the research queue, which moves the chain to the boost
        // step.
        TutorialManager.Instance.ResearchQueueChanged += FocusOnBoostResearchBtnInResearchItemPanel;
    }

    void FocusOnBoostResearchBtnInResearchItemPanel(UpdateTypes type, List<int> list)
    {
        TutorialManager.Instance.ResearchQueueChanged -= FocusOnBoostResearchBtnInResearchItemPanel;
        var scroll = _itemContent.FindChild<Scroll>();
        var progressBlock = scroll.FindChild<ResearchProgressBlock>();

        // If the progress block is not yet visible, the code tries once more after five frames and
        // reports an error if it is still hidden.
        if (progressBlock.Visible)
        {
            TutorialHelper.FocusOnBoostButtonInProgressBlock(progressBlock, true);
        }
        else
        {
            Helper.WaitFrame(5, () =>
            {
                if (progressBlock != null && progressBlock.Visible)
                {
                    TutorialHelper.FocusOnBoostButtonInProgressBlock(progressBlock, true);
                }
                else
                {
                    TutorialHelper.ErrorHandler("progress Block not visible in research panel");
                }
            });
        }

        // The next research queue change after this leads to the quest button.
        TutorialManager.Instance.ResearchQueueChanged += FocusOnQuestButton;
    }

    void FocusOnQuestButton(UpdateTypes type, List<int> list)
    {
        TutorialManager.Instance.ResearchQueueChanged -= FocusOnQuestButton;
        TutorialHelper.FocusOnQuestButton();
        TutorialManager.Instance.PanelOpened += FocusOnTakeRewardButton;
    }

    void FocusOnTakeRewardButton(DynamicControl panel)
    {
        TutorialManager.Instance.PanelOpened -= FocusOnTakeRewardButton;
        // Set before the reward button is focused, so tapping it also finishes the stage; the
        // action clears itself so it runs once.
        TutorialScreenManager.SpotRectBorderScreen.UpdateAdditionalAction(() =>
        {
            TutorialScreenManager.SpotRectBorderScreen.UpdateAdditionalAction(null);
            Finish();
        });
        TutorialHelper.FocusOnTakeRewardButton(panel, QuestId);
    }
}
