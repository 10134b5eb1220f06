using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

/// <summary>
/// Steps shared by the tutorial stages and advisors: each finds a control on screen, places the
/// matching tutorial screen over it and shows that screen.
/// </summary>
public static class TutorialHelper
{
    /// <summary>
    /// Logs the failed step and frees the screen, so the player is not left under a blocker.
    /// </summary>
    public static void ErrorHandler(string message)
    {
        Debug.LogError("Tutorial: " + message);
        TutorialScreenManager.Show(TutorialScreenManager.EmptyTutorialScreen);
    }

    /// <summary>
    /// Centre (x, y) and full size (z, w) of the widget's rect, in viewport units of the UI camera.
    /// </summary>
    public static Vector4 GetViewportPosFromWidget(UIWidget widget)
    {
        Vector4 rect = widget.drawingDimensions;
        Transform t = widget.cachedTransform;
        Vector3 min = Ngui.Camera.WorldToViewportPoint(t.TransformPoint(new Vector3(rect.x, rect.y, 0f)));
        Vector3 max = Ngui.Camera.WorldToViewportPoint(t.TransformPoint(new Vector3(rect.z, rect.w, 0f)));
        return new Vector4((min.x + max.x) / 2f, (min.y + max.y) / 2f, Mathf.Abs(max.x - min.x), Mathf.Abs(max.y - min.y));
    }

    /// <summary>
    /// Bottom (x) and top (y) edges of the widget's rect, in viewport units of the UI camera.
    /// </summary>
    public static Vector2 GetVerticalBoundsPositions(UIWidget widget)
    {
        Vector4 pos = GetViewportPosFromWidget(widget);
        return new Vector2(pos.y - pos.w / 2f, pos.y + pos.w / 2f);
    }

    /// <summary>
    /// Centre (x, y) and full size (z, w) of a map object's sprite, in viewport units of the map
    /// camera.
    /// </summary>
    private static Vector4 GetViewportPosFromMapObject(Transform target, SpriteRenderer sprite)
    {
        Vector3 center = Camera.main.WorldToViewportPoint(target.position);
        if (sprite == null || sprite.sprite == null)
            return new Vector4(center.x, center.y, 0f, 0f);
        Vector3 size = sprite.sprite.bounds.size;
        Vector3 corner = Camera.main.WorldToViewportPoint(target.position + new Vector3(size.x, size.y, 0f));
        return new Vector4(center.x, center.y, Mathf.Abs(corner.x - center.x), Mathf.Abs(corner.y - center.y));
    }

    /// <summary>
    /// Places the screen over the widget, hands taps to the target and shows the screen.
    /// </summary>
    private static void FocusOnWidget(ObjectSelectionTutorialScreen screen, UIWidget widget, GameObject target)
    {
        screen.UpdatePosition(GetViewportPosFromWidget(widget));
        screen.UpdateTargetGameObject(target);
        TutorialScreenManager.Show(screen);
    }

    /// <summary>
    /// Focuses on the widget of the game object; a missing object or widget ends in ErrorHandler.
    /// </summary>
    private static void FocusOnGameObject(ObjectSelectionTutorialScreen screen, GameObject go, string name)
    {
        if (go == null)
        {
            ErrorHandler("no " + name);
            return;
        }
        UIWidget widget = go.GetComponent<UIWidget>();
        if (widget == null)
        {
            ErrorHandler("no widget on " + name);
            return;
        }
        FocusOnWidget(screen, widget, go);
    }

    public static void FocusOnQuestButton()
    {
        FocusOnGameObject(TutorialScreenManager.SpotRoundBorderScreen, Ngui.gui.LeftPanel.QuestButtonGameObject, "quest button on left panel");
    }

    private static QuestListItem FindQuestListItem(DynamicControl panel, int questId)
    {
        if (!(panel is QuestListPanel))
            return null;
        Scroll scroll = panel.FindChild<Scroll>();
        if (scroll == null)
            return null;
        foreach (QuestListItem item in scroll.GetChilds<QuestListItem>())
        {
            if (item.Quest.Id == questId)
                return item;
        }
        return null;
    }

    /// <summary>
    /// The spot is sized from the item's tutorial rect; taps go to the item itself.
    /// </summary>
    public static void FocusOnQuestListItem(DynamicControl panel, int questId)
    {
        QuestListItem item = FindQuestListItem(panel, questId);
        if (item == null)
        {
            ErrorHandler("no quest " + questId + " in quest list");
            return;
        }
        UIWidget rectWidget = item.TutorialRectGameObject != null ? item.TutorialRectGameObject.GetComponent<UIWidget>() : null;
        FocusOnWidget(TutorialScreenManager.SpotRectBorderScreen, rectWidget ?? item.UIWidget, item.UIWidget.gameObject);
    }

    public static void FocusOnStartQuestButton(DynamicControl panel)
    {
        QuestPanel questPanel = panel as QuestPanel;
        if (questPanel == null)
        {
            ErrorHandler("panel is not quest panel");
            return;
        }
        QuestAwardBlock awardBlock = questPanel.FindChild<Scroll>().FindChild<QuestAwardBlock>();
        if (awardBlock == null)
        {
            ErrorHandler("no award block in quest panel");
            return;
        }
        FocusOnGameObject(TutorialScreenManager.SpotRectBorderScreen, awardBlock.TakeQuestButtonGameObject, "take quest button");
    }

    public static void FocusOnTakeRewardButton(DynamicControl panel, int questId)
    {
        QuestListItem item = FindQuestListItem(panel, questId);
        if (item == null)
        {
            ErrorHandler("no quest " + questId + " in quest list");
            return;
        }
        FocusOnGameObject(TutorialScreenManager.SpotRectBorderScreen, item.AwardButtonGameObject, "award button on quest list item");
    }

    /// <summary>
    /// Moves the city camera to a free placement of the type, then puts the spot on it.
    /// </summary>
    public static void FocusOnEmptyBuildingSlotOfType(DictionaryInfo.PlacementType type)
    {
        CellView cell = CityView_v2.Instance.GetRandomCellViewOfType(type);
        if (cell == null)
        {
            ErrorHandler("no free placement of type " + type);
            return;
        }
        CityView_v2.Instance.TutorialShowPlacement(cell.PlacementId, () =>
        {
            TutorialScreenManager.SpotRoundBorderScreen.UpdatePosition(GetViewportPosFromMapObject(cell.transform, cell.GetComponentInChildren<SpriteRenderer>()));
            TutorialScreenManager.SpotRoundBorderScreen.UpdateTargetGameObject(cell.gameObject);
            TutorialScreenManager.Show(TutorialScreenManager.SpotRoundBorderScreen);
        });
    }

    /// <summary>
    /// Moves the city camera to the highest building of the type, then puts the spot on it.
    /// </summary>
    public static void FocusOnBuildingOfType(DictionaryInfo.BuildingType type)
    {
        BuildingView view = CityView_v2.Instance.GetBuildingViewByType(type);
        if (view == null)
        {
            ErrorHandler("no building of type " + type);
            return;
        }
        CityView_v2.Instance.TutorialShowPlacement(view.Building.PlacementId, () =>
        {
            TutorialScreenManager.SpotUnborderedScreen.UpdatePosition(GetViewportPosFromMapObject(view.transform, view.SpriteRndr));
            TutorialScreenManager.SpotUnborderedScreen.UpdateTargetGameObject(view.gameObject);
            TutorialScreenManager.Show(TutorialScreenManager.SpotUnborderedScreen);
        });
    }

    public static void FocusOnBuildingInBuildingStoreOfType(DynamicControl panel, DictionaryInfo.BuildingType type)
    {
        BuildingsStorePanel storePanel = panel as BuildingsStorePanel;
        if (storePanel == null)
        {
            ErrorHandler("panel is not buildings store panel");
            return;
        }
        Scroll scroll = storePanel.FindChild<BuildingStoreContent>().FindChild<Scroll>();
        foreach (BuildingsStoreItem item in scroll.GetChilds<BuildingsStoreItem>())
        {
            if (item.Building.Type == type)
            {
                FocusOnWidget(TutorialScreenManager.SpotRectBorderScreen, item.UIWidget, item.UIWidget.gameObject);
                return;
            }
        }
        ErrorHandler("no building of type " + type + " in buildings store");
    }

    /// <summary>
    /// The scroll of a building panel's common content, which sits either right under the
    /// building content or under its tab control.
    /// </summary>
    private static Scroll GetBuildingPanelScroll(DynamicControl panel)
    {
        BuildingPanel buildingPanel = panel as BuildingPanel;
        if (buildingPanel == null)
            return null;
        BuildingContent content = buildingPanel.FindChild<BuildingContent>();
        if (content == null)
            return null;
        CommonBuildingContent commonContent = content.FindChild<CommonBuildingContent>();
        if (commonContent == null)
        {
            TabControl tab = content.FindChild<TabControl>();
            commonContent = tab != null ? tab.FindChild<CommonBuildingContent>() : null;
        }
        return commonContent != null ? commonContent.FindChild<Scroll>() : null;
    }

    public static void FocusOnBuildForResourcesButton(DynamicControl panel)
    {
        Scroll scroll = GetBuildingPanelScroll(panel);
        BuildingImproveBlock improveBlock = scroll != null ? scroll.FindChild<BuildingImproveBlock>() : null;
        if (improveBlock == null)
        {
            ErrorHandler("no improve block in building panel");
            return;
        }
        FocusOnGameObject(TutorialScreenManager.SpotRectBorderForceArrowDirectionScreen, improveBlock.ImproveButtonGameObject, "build button in improve block");
    }

    public static void FocusOnStartForResourcesBtnInImproveBlock(ImproveBlock improveBlock)
    {
        if (improveBlock == null)
        {
            ErrorHandler("no improve block");
            return;
        }
        FocusOnGameObject(TutorialScreenManager.SpotRectBorderScreen, improveBlock.ImproveButtonGameObject, "start button in improve block");
    }

    public static void FocusOnFreeBoostButtonInBuildingProgressBlock(DynamicControl panel)
    {
        Scroll scroll = GetBuildingPanelScroll(panel);
        BuildingProgressBlock progressBlock = scroll != null ? scroll.FindChild<BuildingProgressBlock>() : null;
        if (progressBlock == null)
        {
            ErrorHandler("no progress block in building panel");
            return;
        }
        FocusOnBoostButtonInProgressBlock(progressBlock, true);
    }

    /// <summary>
    /// Focuses on the free speed-up button when isFree is set, else on the paid speed-up button.
    /// </summary>
    public static void FocusOnBoostButtonInProgressBlock(ProgressBlock progressBlock, bool isFree)
    {
        if (isFree)
            FocusOnGameObject(TutorialScreenManager.SpotRectBorderScreen, progressBlock.FreeBoostGameObject, "free boost button in progress block");
        else
            FocusOnGameObject(TutorialScreenManager.SpotRectBorderScreen, progressBlock.BoostGameObject, "boost button in progress block");
    }

    /// <summary>
    /// Focuses on the speed-up button of the first item of the progress widget that matches.
    /// </summary>
    private static void FocusOnProgressWidgetItem(System.Predicate<ProgressItem> match, string name)
    {
        foreach (ProgressItem item in Ngui.gui.ProgressWidget.Items.Items)
        {
            if (match(item))
            {
                FocusOnGameObject(TutorialScreenManager.SpotRectBorderScreen, item.FreeBoostGameObject, "boost button of " + name + " in progress widget");
                return;
            }
        }
        ErrorHandler("no " + name + " in progress widget");
    }

    public static void FocusOnBuildingFreeBoostInProgressWidget(DictionaryInfo.BuildingType type)
    {
        FocusOnProgressWidgetItem(item =>
        {
            BuildingProgressItem buildingItem = item as BuildingProgressItem;
            return buildingItem != null && buildingItem.QueueData.Building.Type == type;
        }, "building " + type);
    }

    public static void FocusOnResearchFreeBoostInProgressWidget(ResearchType type)
    {
        FocusOnProgressWidgetItem(item =>
        {
            ResearchProgressItem researchItem = item as ResearchProgressItem;
            return researchItem != null && researchItem.QueueData.Type == type;
        }, "research " + type);
    }

    public static void FocusOnMarchBoostInProgressWidget()
    {
        FocusOnProgressWidgetItem(item => item is MarchProgressItem, "march");
    }
}
