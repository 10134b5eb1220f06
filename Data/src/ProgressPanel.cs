/*
 * Slides an NGUI panel vertically between three states: hidden, caption only, and expanded with
 * its item table. Each transition reads widget bounds for the caption and items to get a target
 * height. It then adds a TweenPosition to move the panel's local y there and records the new
 * state. Switch toggles between caption and expanded and does nothing while hidden. When the table
 * inside Items re-lays out while expanded, the target height is recomputed and retweened. The up
 * and down arrows are swapped at the end of collapse and expand, and also right after the caption
 * is shown.
 */
using System;
using UnityEngine;

public class ProgressPanel : MonoBehaviour {

    private State _state;

    public GameObject Caption;
    public GameObject Items;
    public GameObject UpArrow;
    public GameObject DownArrow;

    public float Duration;
    public AnimationCurve ExpandCurve = new AnimationCurve(new Keyframe(0.0f, 0.0f, 0.0f, 1.0f), new Keyframe(1.0f, 1.0f, 1.0f, 0.0f));
    public AnimationCurve CollapseCurve = new AnimationCurve(new Keyframe(0.0f, 0.0f, 0.0f, 1.0f), new Keyframe(1.0f, 1.0f, 1.0f, 0.0f));

    /// <summary>
    /// Items must carry a UITable, so the panel can follow changes in the table's height.
    /// </summary>
    public void Awake() {
        var table = Items.GetComponent<UITable>();
        table.onReposition += OnTableReposition;
    }

    public void Switch() {
        switch( _state ) {
            case State.Hidden:
                break;
            case State.CaptionShowed:
                Expand();
                break;
            case State.Expanded:
                Collapse();
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    public void ShowCaption() {
        // The caption can only be shown from Hidden. From the other states, Collapse and Hide are
        // the routes.
        if( _state != State.Hidden ) {
            return;
        }
        float captionHeight = GetCaptionHeight();
        Tween( new Vector3( 0, captionHeight ), CollapseCurve );
        _state = State.CaptionShowed;

        ShowUpArrow();
    }

    public void Hide() {
        if( _state == State.Hidden ) {
            return;
        }
        // A fixed target of -2 on y, not a measured height, is used to hide the panel.
        Tween( new Vector3( 0, -2f ), ExpandCurve );
        // State changes at once, while the tween plays on. A call made during the animation sees
        // the new state.
        _state = State.Hidden;
    }

    public void Collapse() {
        if( _state != State.Expanded ) {
            return;
        }
        float captionHeight = GetCaptionHeight();
        Tween( new Vector3( 0, captionHeight ), CollapseCurve, ShowUpArrow );
        _state = State.CaptionShowed;
    }

    public void Expand() {
        // Hidden is not rejected here, so Expand can jump straight from hidden to fully expanded.
        if( _state == State.Expanded ) {
            return;
        }
        float itemsHeight = GetItemsHeight();
        float captionHeight = GetCaptionHeight();
        // The target is items plus caption height. For example, items extents.y 40 gives 80,
        // caption extents.y 15 gives 27, so y tweens to 107.
        Tween( new Vector3( 0, itemsHeight + captionHeight ), CollapseCurve, ShowDownArrow );
        _state = State.Expanded;
    }

    private float GetItemsHeight() {
        Bounds itemsBounds = NGUIMath.CalculateRelativeWidgetBounds( Items.transform );
        // extents are half-sizes, so doubling gives the full height of the widgets under Items.
        return itemsBounds.extents.y * 2f;
    }

    private float GetCaptionHeight() {
        Bounds captionBounds = NGUIMath.CalculateRelativeWidgetBounds( Caption.transform );
        // With caption extents.y 15 this returns 15 * 2 - 3 = 27.
        return captionBounds.extents.y * 2f - 3;
    }

    private void Tween( Vector3 from, Vector3 to, AnimationCurve curve, Action finished = null ) {
        // While the game is closing no tween is created, but callers still update _state, and the
        // finished callback, such as an arrow swap, never runs.
        if( Game.ClosingGame ) {
            return;
        }
        // Each call adds its own TweenPosition component. The finished delegate runs the optional
        // callback and then destroys that component, so tweens do not pile up on the object.
        var tweener = gameObject.AddComponent<TweenPosition>();
        tweener.duration = Duration;
        tweener.animationCurve = curve;
        tweener.from = from;
        tweener.to = to;
        tweener.onFinished.Add( new EventDelegate( () => {
            if( finished != null ) {
                finished();
            }
            Destroy( tweener );
        }));
    }

    private void Tween( Vector3 to, AnimationCurve curve, Action finished = null ) {
        // Starting from the current local position lets a new tween take over mid-animation
        // without a jump.
        Tween( transform.localPosition, to, curve, finished );
    }

    /// <summary>
    /// Wired to UITable.onReposition in Awake. While expanded, it retweens to the new items height,
    /// so added or removed rows keep the panel fully open.
    /// </summary>
    private void OnTableReposition() {
        if( _state != State.Expanded ) {
            return;
        }
        float itemsHeight = GetItemsHeight();
        float captionHeight = GetCaptionHeight();
        Tween( new Vector3( 0, itemsHeight + captionHeight ), CollapseCurve );
    }

    private void ShowUpArrow() {
        UpArrow.SetActive( true );
        // The down arrow is hidden one frame after the up arrow is shown, so for that frame both
        // are active.
        Helper.Wait1Frame(() => DownArrow.SetActive( false ), "ProgressPanel");
    }

    private void ShowDownArrow() {
        DownArrow.SetActive( true );
        Helper.Wait1Frame(() => UpArrow.SetActive( false ), "ProgressPanel");
    }

    public void Test() {
        Debug.Log( string.Format( "Caption is enabled: {0}", Caption.GetComponent<UIWidget>().enabled ) );
    }

    #region Nested

    private enum State {
        Hidden,
        CaptionShowed,
        Expanded
    }

    #endregion
}
