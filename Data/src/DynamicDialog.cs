/*
 * Shows a dialog panel inside the panel manager's root and slides its clip region up or down when
 * the on-screen keyboard appears or hides. CreateControls subscribes to keyboard visibility
 * changes. The handler starts a coroutine on PanelManager that eases baseClipRegion.y toward a
 * target worked out from the keyboard height. Clean unsubscribes and stops that coroutine.
 * SetPositionAndRect reads the shared _keyboardChangeCoroutine field and keeps the current y while
 * an animation is running.
 */
using UnityEngine;
using System.Collections;


public class DynamicDialog : DynamicPanel
{
    /// <summary>
    /// Holds the running keyboard animation so it can be stopped. Clean resets it to null, and so
    /// does the coroutine when it reaches its target.
    /// </summary>
    private IEnumerator _keyboardChangeCoroutine = null;


    public DynamicDialog(string prefabName = null)
        : base(prefabName)
    {
        // The base constructor receives the null or empty name first; the default prefab is
        // assigned afterwards.
        if (string.IsNullOrEmpty(prefabName))
            PrefabName = "EmptyDialog";
    }



    protected override Transform ContentTransform
    {
        get
        {
            // Tries the nested "window/background" child first, then a direct "background" child;
            // if neither exists the result is null.
            var transform = Instance.transform.Find("window/background");

            if (!transform)
                transform = Instance.transform.Find("background");

            return transform;
        }
    }

    public override PanelData Data
    {
        get { return _data; }
    }



    public override void SetPositionAndRect(int x, int y, int w, int h, bool update = true)
    {
        if (!Instance)
            return;

        // The full rect is used only when this dialog is the active panel and the keyboard is
        // showing.
        var isActive = PanelManager.Instance.ActivePanel == this && KeyboardWrapper.Instance.IsVisible;
        var parentRect = isActive ? PanelManager.Instance.FullRect : PanelManager.Instance.PanelRect;

        Instance.transform.parent = PanelManager.Instance.PanelsRoot;
        Instance.transform.localPosition = new Vector3(x, 0);
        Instance.transform.localScale = Vector3.one;
        UIPanel.clipping = UIDrawCall.Clipping.ConstrainButDontClip;

        var pSize = PreferableSize;

        // A zero in PreferableSize means that dimension fills the parent rect.
        if (pSize.X == 0)
            pSize.X = (int)parentRect.width;

        if (pSize.Y == 0)
            pSize.Y = (int)parentRect.height;
        
        float pointY = 0;

        // While an animation runs, the current y is kept so a relayout doesn't jump over it.
        // Example for the active case: a parent height of 1000 and a keyboard height of 400 give
        // -(1000-400)/2 = -300.
        if (_keyboardChangeCoroutine != null)
            pointY = UIPanel.baseClipRegion.y;
        else if (isActive)
            pointY = -(parentRect.height - KeyboardWrapper.Instance.KeyboardHeight) / 2;
        else
            pointY = -parentRect.height / 2 + parentRect.yMin;

        UIPanel.baseClipRegion = new Vector4(0, (int)pointY, pSize.X, pSize.Y);
    }

    public override void Clean()
    {
        base.Clean();

        KeyboardWrapper.Instance.VisibleChanged -= KeyboardVisibleChangedHandler;


        if (_keyboardChangeCoroutine != null)
            PanelManager.Instance.StopCoroutine(_keyboardChangeCoroutine);

        _keyboardChangeCoroutine = null;
    }


    protected override void CreateControls()
    {
        base.CreateControls();
        KeyboardWrapper.Instance.VisibleChanged += KeyboardVisibleChangedHandler;            
    }



    private void KeyboardVisibleChangedHandler(bool v)
    {
        // Keyboard-show events matter only to the active dialog, but a hide event is handled by
        // every subscribed dialog so each one returns to its resting position.
        if (v && PanelManager.Instance.ActivePanel != this)
            return;

        // Stopping the previous animation first keeps two coroutines from writing the same clip
        // region.
        if (_keyboardChangeCoroutine != null)
            PanelManager.Instance.StopCoroutine(_keyboardChangeCoroutine);

        // The assignment inside the call stores the enumerator so later calls and Clean can stop
        // it.
        PanelManager.Instance.StartCoroutine(_keyboardChangeCoroutine = KeyboardChangeCoroutine2(v));
    }

    /// <summary>
    /// Waits until the keyboard height is non-zero and unchanged for five frames in a row, and only
    /// then moves the panel.
    /// </summary>
    private IEnumerator KeyboardChangeCoroutine1(bool keyboardVisible)
    {
        var moveSpeed = Screen.height / PanelManager.Instance.Scale;
        float targetY;

        if (keyboardVisible)
        {
            const int CHECK_COUNT = 5;
            var keyboardCheck = CHECK_COUNT;
            var keyboardHeight = 0;

            // Example of height reads: 0, 300, 300, 300, 300, 300, 300. The zero and the change to
            // 300 reset the counter, and the five equal reads after that end the wait.
            while (keyboardCheck != 0)
            {
                yield return null;

                var height = KeyboardWrapper.Instance.KeyboardHeight;

                if ((keyboardHeight != height || keyboardHeight == 0))
                {
                    keyboardCheck = CHECK_COUNT;
                    keyboardHeight = height;
                }
                else
                {
                    keyboardCheck--;
                }
            }

            keyboardHeight = (int)(keyboardHeight / PanelManager.Instance.Scale);

            var parentRect = PanelManager.Instance.FullRect;
            targetY = (int)(-(parentRect.height - keyboardHeight) / 2);
            // The easing speed scales with the keyboard height.
            moveSpeed = keyboardHeight * 2;
        }
        else
        {
            var parentRect = PanelManager.Instance.PanelRect;
            targetY = (int)(-parentRect.height / 2 + parentRect.yMin);
        }

        do
        {
            var clipRegion = UIPanel.baseClipRegion;
            // The result is truncated to an integer each step, so an integer target can be reached
            // exactly.
            clipRegion.y = (int)Helper.Lerp(clipRegion.y, targetY, moveSpeed);
            UIPanel.baseClipRegion = clipRegion;

            if (Mathf.Approximately(clipRegion.y, targetY))
                break;

            yield return null;
        } while (true);

        _keyboardChangeCoroutine = null;
    }

    /// <summary>
    /// Starts moving on the first frame and re-targets as the measured height changes, requiring
    /// ten stable reads before it can finish.
    /// </summary>
    private IEnumerator KeyboardChangeCoroutine2(bool keyboardVisible)
    {
        const int CHECK_COUNT = 10;
        var keyboardCheck = CHECK_COUNT;
        var keyboardHeight = 0;
        var moveSpeed = Screen.height / PanelManager.Instance.Scale;
        var parentRect = keyboardVisible ? PanelManager.Instance.FullRect : PanelManager.Instance.PanelRect;

        do
        {
            yield return null;

            // Waits while the panel isn't created yet, and stops if it is being cleaned or its
            // instance is gone.
            if (!IsCreated)
                continue;

            if (IsCleaning || !Instance)
                yield break;

            if (keyboardVisible && keyboardCheck != 0)
            {
                var height = KeyboardWrapper.Instance.KeyboardHeight;

                if ((keyboardHeight != height || keyboardHeight == 0))
                {
                    keyboardCheck = CHECK_COUNT;
                    keyboardHeight = height;
                }
                else
                {
                    keyboardCheck--;
                }
            }

            // Visible: (-height + keyboardHeight/Scale)/2. For example, 1000 high with a 600 px
            // keyboard at scale 1.5 gives (-1000+400)/2 = -300. Hidden: -height/2 + yMin, the same
            // resting point SetPositionAndRect uses.
            float targetY = -parentRect.height;

            if (keyboardVisible)
                targetY += keyboardHeight / PanelManager.Instance.Scale;
            else
                targetY += parentRect.yMin * 2;

            targetY /= 2;

            var clipRegion = UIPanel.baseClipRegion;
            clipRegion.y = Helper.Lerp(clipRegion.y, targetY, moveSpeed);
            UIPanel.baseClipRegion = clipRegion;

            // Ends only once the target is reached and, while the keyboard shows, its height has
            // settled, so a late height change still moves the panel.
            if (Mathf.Approximately(clipRegion.y, targetY) && (keyboardCheck == 0 || !keyboardVisible))
                break;
        } while (true);

        _keyboardChangeCoroutine = null;
    }        
}
