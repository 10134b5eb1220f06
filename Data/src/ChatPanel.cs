using System;
using Braredex.Vikings.Server.API;
using UnityEngine;

/// <summary>
/// Captioned chat panel, marked not to be cleaned, with a common tab and an alliance tab in a
/// ScrollableTabControl. The selected tab is kept in the "activeChat" PlayerPrefs key as
/// SelectedIndex+1, and tab changes also set the chat manager's selected room. Press and drag
/// events decide, once per press or release, whether a gesture scrolls the tabs or the chat lists.
/// The choice is made on the first nonzero drag that follows.
/// </summary>
public class ChatPanel : CaptionPanel
{
    #region Fields

    private ScrollableTabControl tabs;
    private float _lastDeltaX;
    private float _lastDeltaY;

    private bool _pressed;
    private bool _needToUpdateEnabled;

    private CommonChatTab _commonTab;
    private AllianceChatTab _allianceTab;

    #endregion

    #region Constructors

    public ChatPanel()
    {
    }

    #endregion

    protected override void CreateControls()
    {
        base.CreateControls();

        DontCleanPanel = true;

        Caption = Language.Chat_Dialog.Win_Name;

        tabs = AddChild(new ScrollableTabControl()) as ScrollableTabControl;

        _commonTab = new CommonChatTab();
        TabButton tb = tabs.AddTab(_commonTab, TabButtonIcons.Chat);
        tb.Text = Language.Chat_Dialog.Tab_All;

        _allianceTab = new AllianceChatTab();
        tb = tabs.AddTab(_allianceTab, TabButtonIcons.ChatAlliance);
        tb.Text = Language.Chat_Dialog.Tab_Alliance;

        // The stored value is index+1. When the key is unset, GetInt returns 0 and the index
        // passed is -1.
        int r = PlayerPrefs.GetInt("activeChat");
        tabs.SetSelectedIndex(r - 1, false);
        tabs.Changed += TabsChanged;
        tabs.ScrollDragged += DragHandler;
        tabs.Pressed += PressHandler;
    }

    private void PressHandler(bool pressed)
    {
        _pressed = pressed;
        // Arms a single UpdateEnabled for the next nonzero drag.
        _needToUpdateEnabled = true;
    }

    private void DragHandler(float deltaX, float deltaY)
    {
        _lastDeltaX = deltaX;
        _lastDeltaY = deltaY;

        if(!_needToUpdateEnabled)
        {
            return;
        }

        // Zero drags leave the flag armed, so the decision waits for real movement.
        if (_lastDeltaX == 0 && _lastDeltaY == 0)
        {
            return;
        }

        UpdateEnabled();
        _needToUpdateEnabled = false;
    }

    /// <summary>
    /// When not pressed, both the tabs and the lists are enabled. When pressed with horizontal
    /// movement stronger (dx=12, dy=3), the tabs stay on and list dragging turns off. When vertical
    /// movement is stronger or equal (dx=3, dy=3), the tabs turn off and the lists stay on.
    /// </summary>
    private void UpdateEnabled()
    {
        if (!_pressed)
        {
            tabs.SetEnabled(true);
            SetEndabledChatsBoxColliders(true);
        }
        else if (Math.Abs(_lastDeltaX) > Math.Abs(_lastDeltaY))
        {
            tabs.SetEnabled(true);
            SetEndabledChatsBoxColliders(false);
        }
        else
        {
            tabs.SetEnabled(false);
            SetEndabledChatsBoxColliders(true);
        }
    }

    /// <summary>
    /// Applies the same setting to both tabs' scroll contents, covering forwarded drag events and
    /// the list box's DragEnabled. A tab with no ScrollContent is skipped, but one that has it must
    /// contain a UIListBox.
    /// </summary>
    private void SetEndabledChatsBoxColliders(bool enabled)
    {
        if (_commonTab.ScrollContent != null)
        {
            Transform t = _commonTab.ScrollContent;
            UIForwardEvents[] events = t.GetComponentsInChildren<UIForwardEvents>();

            if (events != null)
            {
                for (int i = 0; i < events.Length; i++)
                {
                    events[i].onDrag = enabled;
                }
            }

            var listbox = t.GetComponentInChildren<UIListBox>();
            listbox.DragEnabled = enabled;
        }

        if (_allianceTab.ScrollContent != null)
        {
            Transform t = _allianceTab.ScrollContent;
            UIForwardEvents[] events = t.GetComponentsInChildren<UIForwardEvents>();

            if (events != null)
            {
                for (int i = 0; i < events.Length; i++)
                {
                    events[i].onDrag = enabled;
                }
            }

            var listbox = t.GetComponentInChildren<UIListBox>();
            listbox.DragEnabled = enabled;
        }
    }

    private void TabsChanged()
    {
        UIChatInput.Current = null;
        // Index 0 maps to room type 1 and index 1 to room type 2, matching the r - 1 used when
        // restoring.
        Core.Game.ChatManager.SelectedChat = (ChatRoomType)(tabs.SelectedIndex + 1);

        // Saved under the key that ChatMiniPanel reads at game start.
        PlayerPrefs.SetInt("activeChat", (int)Core.Game.ChatManager.SelectedChat);
    }

    public override void Clean()
    {
        base.Clean();
        tabs.ScrollDragged -= DragHandler;
    }
}
