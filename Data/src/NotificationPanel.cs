/*
 * Shows queued notifications one at a time as a panel that slides in, counts down, slides out and
 * then takes the next entry. A three-value state gates this flow. TryToShowNotification only
 * starts a show while Free. Expand tweens up and schedules Collapse after ShowDuration. Collapse
 * tweens down, and OnCollapseComplete expires the current item and schedules
 * TryToShowNextNotification, which returns the panel to Free once Items is empty. Only one delayed
 * action is pending at a time; it is held in myCoroutine and run on Core.Instance. Before each
 * expand, the reward icons and unit text are rebuilt from the item, then clipped or reflowed to
 * fit the trim panel width.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;
using EZData;
using UnityEngine;

public class NotificationPanel : UIWidget
{
    /// <summary>
    /// Backing list for Items. NotificationPanelItemsBinding replaces it with the data-context
    /// collection, so the panel reads the same list that NotificationsWidget fills and trims.
    /// </summary>
    private EZData.Collection<NotificatonItem> _privateItems = new EZData.Collection<NotificatonItem>();

    public EZData.Collection<NotificatonItem> Items
    {
        get { return _privateItems; }
        set { _privateItems = value; }
    }

    public GameObject HideArrow;
    public GameObject ItemsCounter;
    public GameObject DetailArrow;
    public GameObject SimpleNotification;
    public GameObject PresentsNotification;

    public UILabel SimpleTextContainer;
    public UILabel UnitsLabel;

    public UISprite ProgresSprite;

    //префабы с подарками и кол-вом
    public List<NotificationPresentItem> PresentsList;
    public UITable PresentsTable;
    public UILabel PresentsLabel;

    //панель обрезки подарков
    public UIPanel PresentsTrimPanel;
    public UILabel UnitsDotsLabel;
    public UILabel PresentsDotsLabel;
    /// <summary>
    /// Captured once in Awake, so every fit check compares against the panel's starting width.
    /// </summary>
    private float _clipPanelWidth;
    public NotificatonItem CurrentItem;

    /// <summary>
    /// Both curves default to an ease from 0 to 1. They shape only the timing; the target positions
    /// come from the Tween calls.
    /// </summary>
    public AnimationCurve ExpandCurve = new AnimationCurve(new Keyframe(0,0,0,1), new Keyframe(1,1,1,0));
    public AnimationCurve CollapseCurve = new AnimationCurve(new Keyframe(0,0,0,1), new Keyframe(1,1,1,0));

    public float TweenDuration = 0.5f;
    /// <summary>
    /// Seconds the panel stays expanded before Collapse runs. OnUpdate also uses it as the
    /// denominator of the progress fill.
    /// </summary>
    public float ShowDuration = 3;
    /// <summary>
    /// Free means nothing is showing or pending. Expanded covers the slide-in and the countdown.
    /// Hidden covers the slide-out and the wait before the next item.
    /// </summary>
    private State _state;
    /// <summary>
    /// Handle of the single pending delayed action. Scheduling another one stops this one first.
    /// </summary>
    private Coroutine myCoroutine;
    public float DefaultWaitDuration = 0.5f;
    /// <summary>
    /// Pause before the next notification after a swipe-triggered close, used instead of
    /// DefaultWaitDuration.
    /// </summary>
    public float AfterForceCloseDuration = 1;

    protected override void Awake()
    {
        base.Awake();
        // Starting as Free lets the first inserted item show immediately.
        _state = State.Free;

        _isLastCollapseForce = false;
        _clipPanelWidth = PresentsTrimPanel.width;
    }

    /// <summary>
    /// Acts only from Expanded. In any other state it just clears the force flag, so a later timed
    /// collapse uses the short wait. The state becomes Hidden before the tween, so repeated calls
    /// during the slide do nothing.
    /// </summary>
    private void Collapse()
    {
        if (_state != State.Expanded)
        {
            _isLastCollapseForce = false;
            return;
        }
        _state = State.Hidden;
        // Slides from the current local position down to y = -115.
        Tween(new Vector3(0, -115, 0), CollapseCurve, OnCollapseComplete);
    }

    /// <summary>
    /// Set by ForceCollapse and read in OnCollapseComplete to choose how long to wait before the
    /// next item.
    /// </summary>
    private bool _isLastCollapseForce;
    public void ForceCollapse()
    {
        _isLastCollapseForce = true;

        // Cancels the pending timed Collapse, so it cannot fire again after this forced one.
        StopSuspendedAction();
        Collapse();
    }

    private void OnCollapseComplete()
    {
        if (CurrentItem != null)
        {
            // In NotificationsWidget, Expired removes the head of Items, so the next
            // ShowNotification reads a new first entry.
            CurrentItem.DoExpired();
        }
        _state = State.Hidden;

        // With the defaults, the next item comes after 1 s following a forced close, otherwise
        // after 0.5 s.
        DoSuspendedAction(_isLastCollapseForce ? AfterForceCloseDuration : DefaultWaitDuration, TryToShowNextNotification);
    }

    private void ShowNotification(NotificatonItem item = null)
    {
        // Uses the passed item, or falls back to the head of Items. When both are absent,
        // CurrentItem is null, the text is blanked and the panel still expands.
        CurrentItem = item ?? ((Items.Count > 0) ? (CurrentItem = Items.GetItem(0)) : null);
        
        if (CurrentItem != null)
        {
            HideAllPresents();
            ShowPresentsFromItem(CurrentItem);
        }
        
        if (SimpleTextContainer != null) SimpleTextContainer.text = (CurrentItem != null) ? CurrentItem.Text : string.Empty;

        // Runs after ShowPresentsFromItem so the table bounds and UnitsLabel width reflect the new
        // content.
        ClipNotificationContent();
        Expand();
    }

    private void ClipNotificationContent()
    {
        //обрезка подарков, чтобы они не залезали под кнопку детального просмотра
        var bounds = NGUIMath.CalculateRelativeWidgetBounds(PresentsTable.transform);

        // Measures the distance between the table's bound corners plus a 15-unit margin. For
        // example, with a width of 500, a 490-wide single row gives 505 > 500, so the icons count
        // as overflowing.
        bool needToClipPresents = Vector3.Distance(bounds.min, bounds.max) + 15 > _clipPanelWidth;
        PresentsDotsLabel.text = needToClipPresents ? ("[ffe49c]...[-]") : string.Empty;

        bool needToClipUnits = UnitsLabel.width + 15 > _clipPanelWidth;
        UnitsDotsLabel.text = needToClipUnits ? ("[ffe49c]...[-]") : string.Empty;

        // Soft clipping and trailing dots are used only when some row overflows.
        if (needToClipPresents || needToClipUnits)
            PresentsTrimPanel.clipping = UIDrawCall.Clipping.SoftClip;
        else
            PresentsTrimPanel.clipping = UIDrawCall.Clipping.None;

        // When only icons overflow and there is no unit text, the table is reflowed into fewer
        // columns instead of clipped.
        if (needToClipPresents && UnitsLabel.text.Length == 0)
        {
            RepositionPresents(needToClipPresents);
        }
    
        PresentsTable.repositionNow = true;
        PresentsTable.Reposition();
    }

    /// <summary>
    /// Drops one column per pass until the table fits, without clipping or dots, but keeps at least
    /// one column.
    /// </summary>
    private void RepositionPresents(bool clipPresents)
    {
        // Undoes the dots and clipping that ClipNotificationContent just set, because this path
        // fits by reflowing instead.
        PresentsDotsLabel.text = string.Empty;
        PresentsTrimPanel.clipping = UIDrawCall.Clipping.None;

        // Starts from the 10 columns set by HideAllPresents, removes one per pass and re-measures,
        // so ten icons can end up as rows of fewer columns.
        while (clipPresents && PresentsTable.columns > 1)
        {
            PresentsTable.columns--;
            PresentsTable.repositionNow = true;
            PresentsTable.Reposition();
            var bounds = NGUIMath.CalculateRelativeWidgetBounds(PresentsTable.transform);
            clipPresents = Vector3.Distance(bounds.min, bounds.max) + 15 > _clipPanelWidth;
        }
    }

    private void TryToShowNextNotification()
    {
        // The panel becomes Free only when nothing is left. Otherwise it stays Hidden while
        // showing the next head, so new inserts cannot start a parallel show.
        if (Items.Count == 0)
        {
            _state = State.Free;
            return;
        }

        ShowNotification();
    }

    public void TryToShowNotification(NotificatonItem notificatonItem)
    {
        // Inserts that arrive while busy are ignored here. They remain in Items and are shown
        // later through TryToShowNextNotification.
        if (_state == State.Free)
        {
            ShowNotification(notificatonItem);
            return;
        }
    }



    private void HideAllPresents()
    {
        foreach (var item in PresentsList )
        {
            item.gameObject.SetActive(false);
        }
        // Resets to 10 columns so that each reflow starts from a single wide row.
        PresentsTable.columns = 10;
        PresentsTable.Reposition();
        if (UnitsLabel)
        {
            UnitsLabel.text = string.Empty;
        }

        if (PresentsLabel)
        {
            PresentsLabel.text = string.Empty;
        }
    }

    /// <summary>
    /// Switches between the plain-text and reward layouts. It activates the icon slots and appends
    /// tagged name/amount text to UnitsLabel, which HideAllPresents cleared beforehand. The Gold
    /// case shows nothing.
    /// </summary>
    private void ShowPresentsFromItem(NotificatonItem item)
    {
        if (item == null) return;
        if (!SimpleNotification || !PresentsNotification) return;
        if (PresentsLabel) PresentsLabel.text = Language.Tasks_Dialog.Reward;
        SimpleNotification.SetActive(item.IsPresent == false);
        PresentsNotification.SetActive(item.IsPresent);
        if (!item.IsPresent) return;
        bool isPresentPresent = false;
        foreach(var data in item.PresentsList)
        {
            switch (data.Type)
            {
                case global::Braredex.Vikings.Server.API.Dictionary.PresentType.Gold:
                    //присутствует золото
                    break;
                case global::Braredex.Vikings.Server.API.Dictionary.PresentType.Rune:
                    //присутствует руна
                    PresentsList[0].gameObject.SetActive(true);
                    PresentsList[0].SetValue(Helper.FormatAwardValueWithSeparator(data.Value));
                    isPresentPresent = true;
                    break;
                case global::Braredex.Vikings.Server.API.Dictionary.PresentType.GoodGold:
                    //присутствует полезное золото
                    PresentsList[1].gameObject.SetActive(true);
                    PresentsList[1].SetValue(Helper.FormatAwardValueWithSeparator(data.Value));
                    isPresentPresent = true;
                    break;
                case global::Braredex.Vikings.Server.API.Dictionary.PresentType.Item:
                    UnitsLabel.text += "[dca563]" + Language.Items.Name[data.ItemId].Value + "[-] [ffe49c]" + Helper.FormatAwardCountWithSeparator(data.Value) + "[-]  ";
                    break;
                case global::Braredex.Vikings.Server.API.Dictionary.PresentType.Resources:
                    // For example, a resource enum value of 2 fills slot 3.
                    PresentsList[1 + (int) data.Resource].SetValue(Helper.FormatAwardValueWithSeparator(data.Value));
                    PresentsList[1 + (int) data.Resource].gameObject.SetActive(true);
                    isPresentPresent = true;
                    break;
                case global::Braredex.Vikings.Server.API.Dictionary.PresentType.Unit:
                    UnitsLabel.text += "[dca563]" + Language.Units.Name[(int) data.UnitId].Value + "[-] [ffe49c]" + Helper.FormatAwardCountWithSeparator(data.Value) + "[-]  ";
                    break;
                case global::Braredex.Vikings.Server.API.Dictionary.PresentType.Material:
                    // Adds the material class name in parentheses, colored by GetColorByItemClass.
                    UnitsLabel.text += "[dca563]" + Language.Materials.Name[(int) data.MaterialType].Value + "[-] [" + GetColorByItemClass(data.MaterialClassType) +"](" + (string)Language.Forge_Dialog.Material_Types[(int)data.MaterialClassType]+")[-] [ffe49c]" + Helper.FormatAwardCountWithSeparator(data.Value) + "[-]  ";
                    break;
                case global::Braredex.Vikings.Server.API.Dictionary.PresentType.Guardian:
                    PresentsList[7].gameObject.SetActive(true);
                    PresentsList[7].SetValue(Helper.FormatAwardValueWithSeparator(data.Value));
                    break;
                case global::Braredex.Vikings.Server.API.Dictionary.PresentType.GloryAttack:
                    PresentsList[8].gameObject.SetActive(true);
                    PresentsList[8].SetValue(Helper.FormatAwardValueWithSeparator(data.Value));
                    break;
                case global::Braredex.Vikings.Server.API.Dictionary.PresentType.GloryProtect:
                    PresentsList[9].gameObject.SetActive(true);
                    PresentsList[9].SetValue(Helper.FormatAwardValueWithSeparator(data.Value));
                    break;
            }
        }
        // The text row moves down to y = -79 when an icon row sits above it, and sits at -42
        // otherwise.
        UnitsLabel.transform.localPosition = new Vector3(-270f, isPresentPresent ? -79 : -42, 0);
        UnitsDotsLabel.transform.localPosition = new Vector3(352f, isPresentPresent ? -79 : -42, 0);
        PresentsTable.Reposition();
    }


    /// <summary>
    /// Returns a hex RGB string for an NGUI color tag. Unknown classes get the same value as Usual.
    /// </summary>
    private string GetColorByItemClass(MaterialClassType classType)
    {
        switch (classType)
        {
            case MaterialClassType.Legendary:
                return "efba00";
            case MaterialClassType.Epic:
                return "84268f";
            case MaterialClassType.Magic:
                return "1860aa";
            case MaterialClassType.Unusual:
                return "46870d";
            case MaterialClassType.Usual:
                return "ffffff";
            case MaterialClassType.Simple:
                return "7d7d7d";
            default:
                return "ffffff";
        }  
    }

    private void Expand()
    {
        if (_state == State.Expanded) return;
        // Refills the countdown bar before the slide so it starts full.
        ProgresSprite.fillAmount = 1;
        // Slides to y = 10. The state is set to Expanded right after, so a second Expand during
        // the slide returns early.
        Tween(new Vector3(0, 10, 0), ExpandCurve, OnExpandComplete);
        _state = State.Expanded;
    }
    private void OnExpandComplete()
    {
        // Marks the start of the countdown that OnUpdate turns into the fill amount.
        _lastTimer = Time.realtimeSinceStartup;
        DoSuspendedAction(ShowDuration, Collapse);
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();
        var cur = Time.realtimeSinceStartup;
        var delta = cur - _lastTimer;
        if (delta > ShowDuration) return;
        if (ProgresSprite != null)
        {
            // fill = 1 - elapsed / ShowDuration. For example, with ShowDuration 3 and 1.5 s
            // elapsed, the fill is 0.5. Past ShowDuration the method returns early and the fill
            // keeps its last value.
            ProgresSprite.fillAmount = 1- delta / ShowDuration;
        }
        
    }

    private void Tween(Vector3 from, Vector3 to, AnimationCurve curve, System.Action finished = null)
    {
        // Each call adds a fresh TweenPosition component, which removes itself in its finish
        // callback after running the given action.
        TweenPosition tweener = gameObject.AddComponent<TweenPosition>();
        tweener.duration = TweenDuration;
        tweener.animationCurve = curve;
        tweener.from = from;
        tweener.to = to;
        tweener.onFinished.Add(new EventDelegate(() => 
        { 
            if (finished != null) finished(); 
            Destroy(tweener); 
        }));
    }
    private void Tween(Vector3 to, AnimationCurve curve, System.Action finished = null)
    {
        Tween(transform.localPosition, to, curve, finished);
    }

    private float _lastTimer;

    enum State
    {
        Hidden,
        Expanded,
        Free
    }

    /// <summary>
    /// Drag offsets summed since OnDragStart.
    /// </summary>
    private float _dx, _dy;

    public void OnDragStart()
    {
        _dx = _dy = 0;
    }
    public void OnDrag(Vector2 delta)
    {
        _dx += delta.x;
        _dy += delta.y;
    }
    public void OnDragEnd()
    {
        // Closes on a mostly vertical swipe: horizontal travel under 100 and vertical travel below
        // -10, which is downward because NGUI's y axis points up.
        if (_state == State.Expanded && Math.Abs(_dx) < 100 && _dy < -10)
        {
            ForceCollapse();
        }
    }

    public virtual void Clean()
    {
        // The coroutine runs on Core.Instance rather than this object, so it has to be stopped
        // explicitly.
        StopSuspendedAction();
    }

    void DoSuspendedAction(float timer, Action action)
    {
        if (myCoroutine != null) Core.Instance.StopCoroutine(myCoroutine);
        myCoroutine = Core.Instance.StartCoroutine(TimerCoroutine(timer, action));
    }

    void StopSuspendedAction()
    {
        if (myCoroutine != null) Core.Instance.StopCoroutine(myCoroutine);
        myCoroutine = null;
    }

    IEnumerator TimerCoroutine(float timer, Action doAfterAction)
    {
        yield return new WaitForSeconds(timer);
        doAfterAction();
    }
}
