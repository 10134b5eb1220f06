/*
 * Runs a scripted tutorial that takes the player from the quest list to an attack march on a demo
 * world location, and then reacts to march queue changes until the final escort march shows up.
 * Each step subscribes one handler to one event (panel opened or closed, view switched, location
 * shown, march queue changed). On entry each handler unsubscribes itself and subscribes the next,
 * so the steps run as a chain in a fixed order. The fields _currentMarchDirection and _item carry
 * state from the march queue handler to the speed-up panel handlers. The reward step ends the
 * stage at once.
 */
using Data;
using Braredex.Vikings.Server.API;
using System.Collections.Generic;
using UnityEngine;

public class SendMarchTutoiralStage : TutorialStage
{
    public override int QuestId
    {
        get { return 974; }
    }
    public override bool IsTaskInProgress
    {
        // Any march in the current city counts as in progress; the code does not check that it is
        // the tutorial's march.
        get { return Core.Game.User.CurrentCity.March.Count > 0; }
    }

    /// <summary>
    /// Direction of the last march found by MarchQueueChangedHandler. FocusOnBoostApplyButton and
    /// FocusOnWithdrawButton read it and return early when the march is not in the phase they
    /// expect.
    /// </summary>
    MarchDirection _currentMarchDirection;
    /// <summary>
    /// First resource item with a positive count in the speed-up panel. FocusOnBoostApplyButton
    /// sets it, and ScrollPositionChangedHandler clears it once the item's use button is
    /// highlighted.
    /// </summary>
    ResourceItem _item;

    public override void StartTaskSteps()
    {
        base.StartTaskSteps();

        // If the quest list is already open, the dialog starts at once; otherwise the quest button
        // is highlighted and the chain waits for the next panel to open.
        if (PanelManager.Instance.ActivePanel is QuestListPanel)
        {
            SendMarchQuestDialog(PanelManager.Instance.ActivePanel);
        }
        else
        {
            TutorialHelper.FocusOnQuestButton();
            TutorialManager.Instance.PanelOpened += SendMarchQuestDialog;
        }

        // This subscription is also made in StartTaskInProgressSteps, so march updates drive the
        // later steps on both the fresh and the resumed path.
        TutorialManager.Instance.MarchQueueChanged += MarchQueueChangedHandler;
    }

    public override void StartTaskInProgressSteps()
    {
        base.StartTaskInProgressSteps();

        TutorialManager.Instance.MarchQueueChanged += MarchQueueChangedHandler;
    }

    public override void StartRewardSteps()
    {
        base.StartRewardSteps();
        // The reward step finishes the stage straight away, with no reward button highlight.
        Finish();
    }

    void SendMarchQuestDialog(DynamicControl panel)
    {
        // Swaps this handler for FocusOnStartQuestButton, so the next panel that opens (the
        // quest's own panel) gets its start button focused. The GoOn action highlights this
        // quest's entry in the given list panel.
        TutorialManager.Instance.PanelOpened -= SendMarchQuestDialog;
        TutorialManager.Instance.PanelOpened += FocusOnStartQuestButton;
        TutorialScreenManager.DialogTutorialScreen.Update(
           Language.Tutorial.N9_1AttackToGetResources,
           Language.Common.GoOn,
           () => TutorialHelper.FocusOnQuestListItem(panel, QuestId)
       );
        TutorialScreenManager.Show(TutorialScreenManager.DialogTutorialScreen);
    }

    void FocusOnStartQuestButton(DynamicControl panel)
    {
        TutorialManager.Instance.PanelOpened -= FocusOnStartQuestButton;
        TutorialHelper.FocusOnStartQuestButton(panel);
        // Once the started quest's panel closes, the chain moves on to the world map button.
        TutorialManager.Instance.PanelClosed += FocusOnGlobalMapButton;
    }

    void FocusOnGlobalMapButton(DynamicControl panel)
    {
        // All panels are closed first. The spotlight rectangle is taken from the separate tutorial
        // rect widget, while the click target is the city/world button itself. If either object is
        // missing, an error is reported and the chain stops here.
        TutorialManager.Instance.PanelClosed -= FocusOnGlobalMapButton;
        TutorialScreenManager.Show(TutorialScreenManager.ShadedTutorialScreen);

        PanelManager.CloseAll();
        var btn = Ngui.gui.BottomPanel.CityWorldBtnGameObject.GetComponent<UIWidget>();
        if (Ngui.gui.BottomPanel.TutorialRectMapButtonGameObject == null)
        {
            TutorialHelper.ErrorHandler("no tutorial rect on City World btn");
            return;
        }
        var rect = Ngui.gui.BottomPanel.TutorialRectMapButtonGameObject.GetComponent<UIWidget>();
        if (rect == null)
        {
            TutorialHelper.ErrorHandler("no widget on tutorial rect on City World btn");
            return;
        }
        var viewportPos = TutorialHelper.GetViewportPosFromWidget(rect);
        TutorialScreenManager.SpotRectBorderScreen.UpdatePosition(viewportPos);
        TutorialScreenManager.SpotRectBorderScreen.UpdateTargetGameObject(btn.gameObject);
        TutorialScreenManager.Show(TutorialScreenManager.SpotRectBorderScreen);
        // The z and w of the viewport position are scaled by screen size as width and height
        // fractions. For example, z = 0.1 on a 1920-pixel-wide screen gives an effect width of 192
        // pixels.
        Ngui.gui.InputBlockerPanel.AnimationEffectWidth = (int)(Screen.width * viewportPos.z);
        Ngui.gui.InputBlockerPanel.AnimationEffectHeight = (int)(Screen.height * viewportPos.w);
        // The next view switch, to the world map, requests the demo location once.
        ViewSwitcher.Instance.Changed += RequestWorldLocations;
    }

    void RequestWorldLocations()
    {
        ViewSwitcher.Instance.Changed -= RequestWorldLocations;
        WorldLocationUpdateHandler();
    }

    /// <summary>
    /// Ignores camera stops at any point other than the study location or the player's city. The
    /// first matching stop unsubscribes this handler and shows the tap-on-object dialog.
    /// </summary>
    void PositionChanged(Point p)
    {
        if (p != Core.Game.StudyLocationPoint && p != Core.Game.User.CurrentCity.Point)
            return;
        KingdomView_v2.Instance.TutorialLocationShowed -= PositionChanged;
        TutorialScreenManager.DialogTutorialScreen.Update(
            Language.Tutorial.N9_12TapOnObjectToGetInformation,
            Language.Common.GoOn,
            () =>
            {
                // After GoOn, a round spotlight is shown at screen centre (0.5, 0.5) with size 0.2
                // by 0.1 and no target object. A tap runs this fake action instead, which opens
                // the world location dialog for the study point directly.
                TutorialScreenManager.SpotRoundBorderScreen.UpdateFakeAction(() =>
                {
                    // The action clears itself first, so it fires only once.
                    TutorialScreenManager.SpotRoundBorderScreen.UpdateFakeAction(null);
                    var locationData = DataHelper.GetLocationData(Core.Game.StudyLocationPoint);

                    PanelManager.ShowWorldLocationDialog(locationData, Core.Game.StudyLocationPoint);
                    // The dialog's open event leads to FocusOnAttackButton.
                    TutorialManager.Instance.PanelOpened += FocusOnAttackButton;
                });
                TutorialScreenManager.SpotRoundBorderScreen.UpdatePosition(new Vector4(0.5f, 0.5f, 0.2f, 0.1f));
                TutorialScreenManager.SpotRoundBorderScreen.UpdateTargetGameObject(null);
                TutorialScreenManager.Show(TutorialScreenManager.SpotRoundBorderScreen);
            }
        );

        TutorialScreenManager.Show(TutorialScreenManager.DialogTutorialScreen);
    }


    /// <summary>
    /// Switches the GUI to the world, requests the demo location, and subscribes PositionChanged
    /// before the camera tour starts, so the tour's TutorialLocationShowed events reach it.
    /// </summary>
    void WorldLocationUpdateHandler()
    {
        Core.GuiManager.ChangeLocation(GUILocationType.World);

        Core.Game.KingdomManager.RequestDemoLocation();
        TutorialScreenManager.Show(TutorialScreenManager.ShadedTutorialScreen);
        KingdomView_v2.Instance.TutorialLocationShowed += PositionChanged;
        // With a study point, the tour goes from the city to that point; otherwise the two points
        // are passed in the opposite order.
        if (Core.Game.StudyLocationPoint != null)
        {
            KingdomView_v2.Instance.ShowLocationTutorial(Core.Game.User.CurrentCity.Point, Core.Game.StudyLocationPoint);
        }
        else
        {
            KingdomView_v2.Instance.ShowLocationTutorial(Core.Game.StudyLocationPoint, Core.Game.User.CurrentCity.Point);
        }
    }

    void FocusOnAttackButton(DynamicControl panel)
    {
        TutorialManager.Instance.PanelOpened -= FocusOnAttackButton;
        TutorialScreenManager.Show(TutorialScreenManager.ShadedTutorialScreen);

        // Expects the world location dialog. It spotlights the dialog's grab button and then waits
        // for the next panel, which must be the send units panel.
        var locationDialog = panel as WorldLocationDialog;

        // Every failed lookup reports through ErrorHandler and returns, and ShowAttackDialog is
        // subscribed only at the end, so any failure stops the chain.
        if (locationDialog == null)
        {
            TutorialHelper.ErrorHandler("panel is not world location dialog");
            return;
        }

        var locationDialogBackgroundControl = locationDialog.FindChild<WorldBackgroundControl>();
        var worldGrabButton = locationDialogBackgroundControl.FindChild<WorldGrabButtonBlock>();

        if (worldGrabButton == null || worldGrabButton.ButtonGameObject == null)
        {
            TutorialHelper.ErrorHandler("no attack button in world location dialog");
            return;
        }

        var uiWidget = worldGrabButton.ButtonGameObject.GetComponent<UIWidget>();

        if (uiWidget == null)
        {
            TutorialHelper.ErrorHandler("no UIWidget on attack button in world location dialog");
            return;
        }

        var viewPortPos = TutorialHelper.GetViewportPosFromWidget(uiWidget);

        TutorialScreenManager.SpotRectBorderScreen.UpdatePosition(viewPortPos);
        TutorialScreenManager.SpotRectBorderScreen.UpdateTargetGameObject(uiWidget.gameObject);
        TutorialScreenManager.Show(TutorialScreenManager.SpotRectBorderScreen);

        TutorialManager.Instance.PanelOpened += ShowAttackDialog;

    }

    void ShowAttackDialog(DynamicControl panel)
    {
        TutorialManager.Instance.PanelOpened -= ShowAttackDialog;
        TutorialScreenManager.Show(TutorialScreenManager.ShadedTutorialScreen);

        var sendUnitsPanel = panel as WorldSendUnitsPanel;

        if (sendUnitsPanel == null)
        {
            TutorialHelper.ErrorHandler("panel is not world send Units panel");
            return;
        }

        var panelBackground = sendUnitsPanel.FindChild<BackgroundControl>();

        var wsUnitScroll = panelBackground.FindChild<Scroll>();
        // Maps unit id to count for every row in the scroll, after ChooseAll selects each row's
        // units. Children that are not send-unit items are skipped, and a repeated unit id keeps
        // the count of the last row.
        var units = new Dictionary<Braredex.Vikings.Server.API.Dictionary.UnitId, int>();

        for (int i = 0; i < wsUnitScroll.ChildCount; i++)
        {
            var currentData = wsUnitScroll.GetChild(i) as WorldSendUnitItem;
            if (currentData == null)
                continue;

            currentData.ChooseAll();
            units[currentData.Unit.Id] = currentData.Unit.Count;
        }

        var worldSendBlock = panelBackground.FindChild<WorldSendBlock>();

        if (worldSendBlock == null || worldSendBlock.SendButtonGameObject == null)
        {
            TutorialHelper.ErrorHandler("no send button in world location dialog");
            return;
        }

        var sendBtnWidget = worldSendBlock.SendButtonGameObject.GetComponent<UIWidget>();
        var viewPortPos = TutorialHelper.GetViewportPosFromWidget(sendBtnWidget);

        // The dialog's GoOn shows a rectangle spotlight on the send button with a null target, so
        // the tap runs the fake action rather than the panel's own send logic.
        TutorialScreenManager.DialogTutorialScreen.Update(
            Language.Tutorial.N9_21ChooseWarriorsAndSendAttack,
            Language.Common.GoOn,
        () =>
        {
            TutorialScreenManager.SpotRectBorderScreen.UpdateFakeAction(() =>
            {
                TutorialScreenManager.SpotRectBorderScreen.UpdateFakeAction(null);
                // Sends the attack through the tutorial send call, using the collected unit counts
                // and the panel's city and target point.
                Core.Server.March.TutorialSend(
                    sendUnitsPanel.Data.CityId,
                    MarchType.AttackLocation,
                    sendUnitsPanel.Data.WorldLocation.Data.Point,
                    units,
                    true);
                // WaitSendHandler receives the server's waiting notifications for this send.
                Server.BasePlugin.Waiting += WaitSendHandler;
                TutorialScreenManager.Show(TutorialScreenManager.ShadedTutorialScreen);
                PanelManager.CloseAll();
            });
            TutorialScreenManager.SpotRectBorderScreen.UpdatePosition(viewPortPos);
            TutorialScreenManager.SpotRectBorderScreen.UpdateTargetGameObject(null);
            TutorialScreenManager.Show(TutorialScreenManager.SpotRectBorderScreen);
        });

        TutorialScreenManager.Show(TutorialScreenManager.DialogTutorialScreen);
    }

    /// <summary>
    /// Start notifications are ignored. The first later notification unsubscribes the handler, and
    /// only an Error result is reported.
    /// </summary>
    void WaitSendHandler(string cmd, CommandWaitingType type, int error)
    {
        if (type == CommandWaitingType.Start)
            return;
        Server.BasePlugin.Waiting -= WaitSendHandler;
        if (type == CommandWaitingType.Error)
        {
            TutorialHelper.ErrorHandler("error while sending tutorial march");
        }
    }

    void MarchQueueChangedHandler(UpdateTypes type, int cityId, List<int> list)
    {
        // Only the first march id in the list is looked up; if that march is unknown, the event is
        // ignored. Every march that is found recentres the map on the study location and records
        // its direction.
        var march = DataHelper.GetMarchData(cityId, list[0]);
        if (march == null)
            return;

        KingdomView_v2.ShowLocation(Core.Game.StudyLocationPoint);

        _currentMarchDirection = march.Direction;

        switch (type)
        {
            case UpdateTypes.Add:
                // After five frames, the first of the player's march views that ends at the study
                // location gets camera tracking; only that one view is tracked.
                Helper.WaitFrame(5, () =>
                {
                    var marchViews = KingdomView_v2.Instance.MarchesContainer.GetComponentsInChildren<MarchView>();
                    foreach (var marchView in marchViews)
                    {
                        if (marchView.marchData.IsMyMarch && marchView.marchData.EndPoint == Core.Game.StudyLocationPoint)
                        {
                            marchView.Tracking = true;
                            break;
                        }
                    }
                });
                // The speed-up dialog starts right away, without waiting for the deferred
                // tracking.
                StartSpeedUpTutorialChain();
                break;
            case UpdateTypes.Update:
                // FinalWorldAttack goes to the mining chain. FinalResourcesEscort stops listening
                // to march events and shows the closing dialog. A direction can match at most one
                // of these two checks.
                if (_currentMarchDirection == MarchDirection.FinalWorldAttack)
                {
                    StartMiningTutorialChain();
                }

                if (_currentMarchDirection == MarchDirection.FinalResourcesEscort)
                {
                    TutorialManager.Instance.MarchQueueChanged -= MarchQueueChangedHandler;
                    ShowFinalDialog();
                }

                break;
            case UpdateTypes.Remove:

                // A removal stops march events from driving this stage.
                TutorialManager.Instance.MarchQueueChanged -= MarchQueueChangedHandler;
                break;
        }
    }

    /// <summary>
    /// Shows the watch-your-army dialog; GoOn calls ShowSpeedUpDialog, which shows the transparent
    /// blocking screen.
    /// </summary>
    void StartSpeedUpTutorialChain()
    {
        TutorialScreenManager.DialogTutorialScreen.Update(
            Language.Tutorial.N9_27WatchYourArmyMoveOnMap,
            Language.Common.GoOn,
            ShowSpeedUpDialog
        );
        TutorialScreenManager.Show(TutorialScreenManager.DialogTutorialScreen);
    }

    void ShowSpeedUpDialog()
    {
        TutorialScreenManager.Show(TutorialScreenManager.TransparentSolidBlockedScreen);
    }

    void FocusOnSpeedUpButtonInProgressWidget()
    {
        // Highlights the boost control on the march progress widget, and the speed-up panel that
        // opens next goes to FocusOnBoostApplyButton.
        TutorialHelper.FocusOnMarchBoostInProgressWidget();
        TutorialManager.Instance.PanelOpened += FocusOnBoostApplyButton;
    }


    void FocusOnBoostApplyButton(DynamicControl panel)
    {
        // Unsubscribes before the direction check, so a march in a direction other than
        // WorldAttack ends this branch.
        TutorialManager.Instance.PanelOpened -= FocusOnBoostApplyButton;

        if (_currentMarchDirection != MarchDirection.WorldAttack)
            return;

        var marchSpeedUpPanel = panel as MarchSpeedupPanel;

        if (marchSpeedUpPanel == null)
        {
            TutorialHelper.ErrorHandler("panel is not march speedup panel");
            return;
        }
        Ngui.gui.InputBlockerPanel.FakeAction = null;
        Ngui.gui.InputBlockerPanel.AdditionalAction = null;
        var panelBackground = marchSpeedUpPanel.FindChild<BackgroundControl>();

        var msUonitScroll = panelBackground.FindChild<Scroll>();
        var resourcesList = msUonitScroll.GetChilds<ResourceItem>();

        // Scrolls to the first item with a positive count. nowScrollHeight ends as the item count,
        // and needScrollHeight is that item's 1-based index. With 5 items where the third is the
        // first with a positive count, the ratio is 3/5 = 0.6. If _item was already set,
        // needScrollHeight stays 0 and the ratio is 0.
        int needScrollHeight = 0;
        int nowScrollHeight = 0;

        foreach (var resourceItem in resourcesList)
        {
            nowScrollHeight++;
            if (_item == null && resourceItem.Count > 0)
            {
                _item = resourceItem;
                needScrollHeight = nowScrollHeight;
            }
        }

        var scrollRatio = (float)(needScrollHeight) / nowScrollHeight;
        // Subscribed before ResetPosition so that the position change it causes is caught.
        msUonitScroll.ScrollPositionChanged += ScrollPositionChangedHandler;
        msUonitScroll.ResetPosition(new Vector2(0, scrollRatio));
    }

    void ScrollPositionChangedHandler(bool byUser, ListBox listBox)
    {
        var scroll = listBox as Scroll;
        // Runs once. If the use button or its widget is missing, it returns quietly and _item
        // stays set.
        scroll.ScrollPositionChanged -= ScrollPositionChangedHandler;

        if (_item.UseButtonGameObject == null)
            return;

        var useButtonWidget = _item.UseButtonGameObject.GetComponent<UIWidget>();
        if (useButtonWidget == null)
            return;
        // _item is cleared only after a widget is found, so a later search can pick a new item.
        _item = null;
        var viewPortPos = TutorialHelper.GetViewportPosFromWidget(useButtonWidget);

        TutorialScreenManager.SpotRectBorderScreen.UpdatePosition(viewPortPos);
        TutorialScreenManager.SpotRectBorderScreen.UpdateTargetGameObject(useButtonWidget.gameObject);
        // After the highlighted use button is tapped, all panels close and the shaded screen
        // returns.
        TutorialScreenManager.SpotRectBorderScreen.UpdateAdditionalAction(() =>
        {
            TutorialScreenManager.SpotRectBorderScreen.UpdateAdditionalAction(null);

            PanelManager.CloseAll();


            TutorialScreenManager.Show(TutorialScreenManager.ShadedTutorialScreen);
        });
        TutorialScreenManager.Show(TutorialScreenManager.SpotRectBorderScreen);
    }

    void StartMiningTutorialChain()
    {
    }

    void FocusOnWithdrawButton(DynamicControl panel)
    {
        // Acts only while the last march direction is FinalWorldAttack, and first clears the input
        // blocker's target, fake action and additional action.
        TutorialManager.Instance.PanelOpened -= FocusOnWithdrawButton;

        if (_currentMarchDirection != MarchDirection.FinalWorldAttack)
            return;

        Ngui.gui.InputBlockerPanel.TargetObject = null;
        Ngui.gui.InputBlockerPanel.FakeAction = null;
        Ngui.gui.InputBlockerPanel.AdditionalAction = null;

        var locationDialog = panel as WorldLocationDialog;

        if (locationDialog == null)
        {
            TutorialHelper.ErrorHandler("panel is not world location dialog");
            return;
        }

        var locationDialogBackgroundControl = locationDialog.FindChild<WorldBackgroundControl>();

        var worldGrabButton = locationDialogBackgroundControl.FindChild<WorldGrabButtonBlock>();

        if (worldGrabButton == null || worldGrabButton.ButtonGameObject == null)
        {
            TutorialHelper.ErrorHandler("no attack button in world location dialog");
            return;
        }

        var uiWidget = worldGrabButton.ButtonGameObject.GetComponent<UIWidget>();

        if (uiWidget == null)
        {
            TutorialHelper.ErrorHandler("no UIWidget on attack button in world location dialog");
            return;
        }

        var viewPortPos = TutorialHelper.GetViewportPosFromWidget(uiWidget);

        TutorialScreenManager.SpotRectBorderScreen.UpdatePosition(viewPortPos);
        TutorialScreenManager.SpotRectBorderScreen.UpdateTargetGameObject(uiWidget.gameObject);

        // Finds this city's TradeRoute march at the dialog's location. The tap on the highlighted
        // grab button calls Return with that march's timer key instead of the button's own action.
        var d = locationDialog.Data.WorldLocation;
        var march = DataHelper.GetMarchByPoint(
            d.Data.Point,
            locationDialog.Data.CityId,
            MarchDirection.TradeRoute);
        TutorialScreenManager.SpotRectBorderScreen.UpdateFakeAction(() =>
        {
            TutorialScreenManager.SpotRectBorderScreen.UpdateFakeAction(null);
            PanelManager.CloseAll();
            Core.Server.March.Return(locationDialog.Data.CityId, march.TimerKey);
        });
        TutorialScreenManager.Show(TutorialScreenManager.SpotRectBorderScreen);

    }

    void ShowFinalDialog()
    {
        // Closes all panels and shows the resources-after-return message. GoOn removes the demo
        // location and finishes the stage.
        PanelManager.CloseAll();
        TutorialScreenManager.DialogTutorialScreen.Update(
        Language.Tutorial.N9_46ResourcesWillBeAddedAfterReturnOfYourArmy,
        Language.Common.GoOn,
        () =>
        {
            TutorialScreenManager.Show(TutorialScreenManager.ShadedTutorialScreen);
            Core.Game.KingdomManager.RemoveDemoLocation();
            Finish();
        }
        );
        TutorialScreenManager.Show(TutorialScreenManager.DialogTutorialScreen);
    }
}
