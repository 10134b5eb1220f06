/*
 * Shows the running totals of an attack force being assembled and offers three buttons: choose
 * all, unselect all and send. Each click plays a sound and raises the matching event for listeners
 * to act on. UpdateCounters receives the current count and capacity totals and stores them in
 * LastCount and LastCapacity. It reads the march unit limit of the city in Data and fills every
 * label, with the count text tinted by a different color tag when it exceeds that limit. It then
 * picks which of the choose-all and unselect-all buttons is visible.
 */
using UnityEngine;

/// <summary>
/// A block for completing an attack force.
/// </summary>
public class WorldSendBlock : DynamicControl
{
    #region Events
 
    /// <summary>
    /// Called when pressed all choose button.
    /// </summary>
    public event EmptyHandler ChooseAll;

    /// <summary>
    /// Called when pressed an all cancel button.
    /// </summary>
    public event EmptyHandler UnselectAll;

    /// <summary>
    /// Called when pressed a send attack button.
    /// </summary>
    public event EmptyHandler Send;

    #endregion
    #region Properties

    /// <summary>
    /// Each bindable value below follows one pattern: a readonly EZData property object exposed for
    /// binding, plus a plain get/set wrapper that reads and writes its value.
    /// </summary>
    readonly EZData.Property<string> _privateTimeProperty = new EZData.Property<string>();
    public EZData.Property<string> TimeProperty { get { return _privateTimeProperty; } }
    public string Time
    {
        get { return TimeProperty.GetValue(); }
        set { TimeProperty.SetValue(value); }
    }

    readonly EZData.Property<string> _privateCountProperty = new EZData.Property<string>();
    public EZData.Property<string> CountProperty { get { return _privateCountProperty; } }
    public string Count
    {
        get { return CountProperty.GetValue(); }
        set { CountProperty.SetValue(value); }
    }

    readonly EZData.Property<string> _privateCapacityProperty = new EZData.Property<string>();
    public EZData.Property<string> CapacityProperty { get { return _privateCapacityProperty; } }
    public string Capacity
    {
        get { return CapacityProperty.GetValue(); }
        set { CapacityProperty.SetValue(value); }
    }

    readonly EZData.Property<string> _privateTitleProperty = new EZData.Property<string>();
    public EZData.Property<string> TitleProperty { get { return _privateTitleProperty; } }
    public string Title
    {
        get { return TitleProperty.GetValue(); }
        set { TitleProperty.SetValue(value); }
    }

    readonly EZData.Property<string> _privateSendButtonTextProperty = new EZData.Property<string>();
    public EZData.Property<string> SendButtonTextProperty { get { return _privateSendButtonTextProperty; } }
    public string SendButtonText
    {
        get { return SendButtonTextProperty.GetValue(); }
        set { SendButtonTextProperty.SetValue(value); }
    }

    readonly EZData.Property<GameObject> _privateSendButtonGameObjectProperty = new EZData.Property<GameObject>();
    public EZData.Property<GameObject> SendButtonGameObjectProperty { get { return _privateSendButtonGameObjectProperty; } }
    public GameObject SendButtonGameObject
    {
        get { return SendButtonGameObjectProperty.GetValue(); }
        set { SendButtonGameObjectProperty.SetValue(value); }
    }

    readonly EZData.Property<string> _privateChooseAllButtonTextProperty = new EZData.Property<string>();
    public EZData.Property<string> ChooseAllButtonTextProperty { get { return _privateChooseAllButtonTextProperty; } }
    public string ChooseAllButtonText
    {
        get { return ChooseAllButtonTextProperty.GetValue(); }
        set { ChooseAllButtonTextProperty.SetValue(value); }
    }

    readonly EZData.Property<string> _privateCountLabelProperty = new EZData.Property<string>();
    public EZData.Property<string> CountLabelProperty { get { return _privateCountLabelProperty; } }
    public string CountLabel
    {
        get { return CountLabelProperty.GetValue(); }
        set { CountLabelProperty.SetValue(value); }
    }

    readonly EZData.Property<string> _privateCapacityLabelProperty = new EZData.Property<string>();
    public EZData.Property<string> CapacityLabelProperty { get { return _privateCapacityLabelProperty; } }
    public string CapacityLabel
    {
        get { return CapacityLabelProperty.GetValue(); }
        set { CapacityLabelProperty.SetValue(value); }
    }

    readonly EZData.Property<string> _privateUnselectAllButtonTextProperty = new EZData.Property<string>();
    public EZData.Property<string> UnselectAllButtonTextProperty { get { return _privateUnselectAllButtonTextProperty; } }
    public string UnselectAllButtonText
    {
        get { return UnselectAllButtonTextProperty.GetValue(); }
        set { UnselectAllButtonTextProperty.SetValue(value); }
    }

    /// <summary>
    /// Holds a ButtonState value cast to int, which picks whether the choose-all or the
    /// unselect-all button is shown.
    /// </summary>
    readonly EZData.Property<int> _privateButtonStateVisibilityProperty = new EZData.Property<int>();
    public EZData.Property<int> ButtonStateVisibilityProperty { get { return _privateButtonStateVisibilityProperty; } }
    public int ButtonStateVisibility
    {
        get { return ButtonStateVisibilityProperty.GetValue(); }
        set { ButtonStateVisibilityProperty.SetValue(value); }
    }

    /// <summary>
    /// Keep the last totals passed to UpdateCounters; derived classes may also set them.
    /// </summary>
    public int LastCount { get; protected set; }
    public int LastCapacity { get; protected set; }

    #endregion

    /// <summary>
    /// Constructor.
    /// </summary>
    public WorldSendBlock(string prefab = "World/SendBlock")
        : base(prefab) { }

    /// <summary>
    /// Calls, when pressed a choose button.
    /// </summary>
    public void ChooseAllClick()
    {
        SoundManager.Instance.PlaySoundByName("click_base");
        // The event is null when nobody has subscribed, so it is checked before invoking.
        if (ChooseAll != null)
            ChooseAll();
        // Set after the event, so even if a listener calls UpdateCounters and changes the state,
        // the unselect button ends up shown after this click.
        ButtonStateVisibility = (int)ButtonState.UnselectAll;
    }

    /// <summary>
    /// Calls, when pressed a unselect button.
    /// </summary>
    public void UnselectAllClick()
    {
        SoundManager.Instance.PlaySoundByName("click_base");
        if (UnselectAll != null)
            UnselectAll();
        // Likewise set after the event, so this click always ends with the choose-all button
        // visible, whatever listeners did.
        ButtonStateVisibility = (int)ButtonState.ChooseAll;
    }

    /// <summary>
    /// Called, when pressed a send button.
    /// </summary>
    public void SendClick()
    {
        // No button state changes here; what sending does is left to the Send subscribers.
        SoundManager.Instance.PlaySoundByName("click_base");
        if (Send != null)
            Send();
    }

    /// <summary>
    /// Creates the controls.
    /// </summary>
    protected override void CreateControls()
    {
        base.CreateControls();
        // The timer text starts as the int 0 joined to the localized seconds suffix.
        Time = 0 + Language.Common.Timer_Second;
        // A fresh block starts with the choose-all button showing.
        ButtonStateVisibility = (int) ButtonState.ChooseAll;
    }

    /// <summary>
    /// Updates the counter of a current selected units.
    /// </summary>
    public virtual void UpdateCounters(int deltaCount, int deltaCapacity, int maxCount)
    {
         // Without Data there is no city to read the march limit from, so the call is ignored and
         // LastCount and LastCapacity keep their old values.
         if(Data == null)
             return;
        // The values are stored as they come, replacing the previous ones rather than being added
        // to them.
        LastCount = deltaCount;
        LastCapacity = deltaCapacity;
        int limit = DataHelper.GetMaxMarchUnit(Data.CityId);
        // The maxCount argument is overwritten here, so the limit used below always comes from the
        // city's march unit maximum, not from the caller.
        maxCount = limit;
        SendButtonText = Language.Common.Send;
        ChooseAllButtonText = Language.Common.SelectAll;
        UnselectAllButtonText = Language.Common.RemoveSelected;
        CountLabel = Language.Attack_Dialog.Number;
        CapacityLabel = Language.Attack_Dialog.Capacity;
        // Example: LastCount 1200 with limit 1000 takes the first format and gives
        // "[A01010]1,200[FEE39B]/ [DBA463]1,000"; LastCount 800 gives "[FEE39B]800 /
        // [DBA463]1,000".
        Count = string.Format(LastCount > maxCount ? "[A01010]{0}[FEE39B]/ [DBA463]{1}" : "[FEE39B]{0} / [DBA463]{1}", LastCount.FormatNumberWithSeparator(0, ","), maxCount.FormatNumberWithSeparator(0, ","));
        Capacity = LastCapacity.FormatNumberWithSeparator(0, ",");
        Title = Language.Attack_Dialog.FormationOfTroop;

        // Mathf.Max makes a zero limit count as one, so with limit 0 and count 0 choose-all still
        // shows; with limit 1000, a count of 999 shows choose-all and 1000 shows unselect-all.
        if (LastCount < Mathf.Max(maxCount, 1))
            ButtonStateVisibility = (int)ButtonState.ChooseAll;
        else
            ButtonStateVisibility = (int) ButtonState.UnselectAll;
    }

    #region Nested Types

    /// <summary>
    /// A send block buttons instances.
    /// </summary>
    protected enum ButtonState
    {
        /// <summary>
        /// With default enum numbering UnselectAll is 0 and ChooseAll is 1, the ints stored in
        /// ButtonStateVisibility.
        /// </summary>
        UnselectAll,
        ChooseAll
    }

    #endregion
}
