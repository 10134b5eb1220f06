/*
 * Drives a button that shows how many alliance help requests the user has, and opens the help
 * panel for the user's alliance when clicked. Init hooks one handler to three events: help
 * requests changed, game started and view switched. That handler recomputes Count, shows the
 * button only in the city view with at least one request, and then refreshes the bottom-right
 * button group. ClickStart and ClickEnd turn a press-effect flag on and off.
 */
using EZData;
using UnityEngine;

public class AllianceHelpButton : Control
{
    #region Properties

    readonly EZData.Property<int> _privateCountProperty = new EZData.Property<int>();
    public Property<int> CountProperty { get { return _privateCountProperty; } }

    public int Count
    {
        get { return CountProperty.GetValue(); }
        set { CountProperty.SetValue(value); }
    }

    readonly EZData.Property<bool> _privateClickEffectEnableProperty = new EZData.Property<bool>();
    public Property<bool> ClickEffectEnableProperty { get { return _privateClickEffectEnableProperty; } }

    public bool ClickEffectEnable
    {
        get { return ClickEffectEnableProperty.GetValue(); }
        set { ClickEffectEnableProperty.SetValue(value); }
    }

    #endregion

    #region Vars

    #endregion

    #region Methods

    public void Click()
    {
        PanelData newData = new PanelData();
        newData.Set("allianceId", Core.Game.User.Alliance.Id);

        PanelManager.Instance.OpenPanel(typeof(AllianceHelpPanel), newData);
    }

    public void ClickStart()
    {
        ClickEffectEnable = true;
    }

    public void ClickEnd()
    {
        ClickEffectEnable = false;
    }

    public override void Init()
    {
        base.Init();

        // One handler serves all three events because each of them can change either the request
        // count or the current view.
        Core.Game.AllianceManager.AllianceHelpRequestsChanged += RequestChangedHandler;
        Core.Game.GameStarted += RequestChangedHandler;
        ViewSwitcher.Instance.Changed += RequestChangedHandler;
    }

    private void RequestChangedHandler()
    {
        // Until a user exists, Count and Visible keep their earlier values.
        if (Core.Game.User == null)
            return;

        Count = Core.Game.User.AllianceHelpRequests.Count;
        // Example: 3 requests in the world view leave the button hidden; 0 requests in the city
        // view also hide it.
        Visible = ViewSwitcher.Instance.CurrentViewType == GUILocationType.City && Count > 0;
        // Runs on every event, even when Visible did not change, so the group layout always
        // follows this button's current state.
        Ngui.gui.Common.UpdateRightBottomButtons();
    }

    #endregion

    #region ScreenParams

    struct ScreenParam
    {
        public ScreenParam(int offset, int height)
            : this()
        {
            Offset = offset;
            Height = height;
        }

        public int Offset { get; private set; }
        public int Height { get; private set; }
    }

    #endregion
}
