/*
 * Turns server popups into NotificatonItem entries in Items, which the panel displays in order,
 * and keeps PanelOpened in sync with other UI covering the screen. Popups are dropped until the
 * forced tutorial has finished. Each item subscribes RemoveItem to its Expired event, so an expiry
 * removes the head of Items. GameStoppedHandler drains the list the same way.
 */
using System;
using EZData;
using Braredex.Vikings.Server.API;
using Server;

public class NotificationsWidget : WidgetControl
{
    private readonly Collection<NotificatonItem> _privateItems = new Collection<NotificatonItem>();

    private readonly Property<bool> _privatePanelOpenedProperty = new Property<bool>();

    public Collection<NotificatonItem> Items
    {
        get { return  _privateItems; }
    }

    public Property<bool> PanelOpenedProperty
    {
        get { return _privatePanelOpenedProperty; }
    }

    public bool PanelOpened
    {
        get { return PanelOpenedProperty.GetValue(); }
        set { PanelOpenedProperty.SetValue(value); }
    }

    public override void Init()
    {
        base.Init();

        Core.Server.Popup.Popup += PopupHandler;
        Core.Game.GameStopped += GameStoppedHandler;
        
        PanelManager.Instance.PanelOpened += OnPanel;
        PanelManager.Instance.PanelClosed += OnPanel;

        Ngui.gui.NewHeroLevel.VisibleChanged += NewHeroLevelOnVisibleChanged;
        Ngui.gui.InputBlockerPanel.TutorialDialogVisibleChanged += NewHeroLevelOnVisibleChanged;
        Ngui.gui.BottomPanel.VisibleChanged += NewHeroLevelOnVisibleChanged;

        Visible = true;
    }

    private void NewHeroLevelOnVisibleChanged(object sender, EventArgs eventArgs)
    {
        TogglePanelOpened();
    }

    private void OnPanel(DynamicControl obj)
    {
        TogglePanelOpened();
    }

    private void TogglePanelOpened()
    {
        // True while any managed panel is active, the level-up or tutorial dialog is visible, or
        // the bottom panel is hidden.
        PanelOpened = PanelManager.Instance.ActivePanel != null || Ngui.gui.NewHeroLevel.Visible ||
                      Ngui.gui.InputBlockerPanel.TutorialDialogVisible || !Ngui.gui.BottomPanel.Visible;
    }

    private void PopupHandler(Server.PopupEventData eventData)
    {
        if (!TutorialManager.Instance.ForceTutorialFinished) return;

        //убираем повторы двух id подряд
        if (Items.Count > 0 && Items.GetItem(Items.Count - 1).id == 3 && eventData.NotificationTypeID == 41)
        {
            return;
        }

        var item = new NotificatonItem
        {
            Text = eventData.NotificationText,
            IsPresent = eventData.isPresentsInclude,
            PresentsList = eventData.NotificationPresents,
            id = eventData.NotificationTypeID,
            sound = eventData.sound
        };

        item.Expired += RemoveItem;
        Items.Add(item);
        // With three or more entries, removes the first middle entry whose neighbours share its
        // id. For example, ids 5,5,5 become 5,5. At most one entry is removed per popup.
        if (Items.Count < 3) return;
        for (int i = 1; i < Items.Count - 1; i++)
        {
            item = Items.GetItem(i);
            if (Items.GetItem(i - 1).id == item.id && item.id == Items.GetItem(i + 1).id)
            {
                // Unsubscribed so the removed item can never trigger a removal later.
                item.Expired -= RemoveItem;
                Items.Remove(i);
                break;
            }
        }
    }

    private void GameStoppedHandler()
    {
        while (Items.Count > 0)
        {
            // Each call removes one head entry, so the loop ends once Items is empty.
            RemoveItem();
        }
    }

    private void RemoveItem()
    {
        // Always removes index 0, whichever item raised Expired.
        Items.GetItem(0).Expired -= RemoveItem;
        Items.Remove(0);
    }
}
