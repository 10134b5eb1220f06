/*
 * A pooled UI label that shows a kingdom's id, name, king and population. It switches between
 * own-kingdom and enemy backgrounds, follows a screen position and fades an extra-info widget
 * through a tween.
 */
using UnityEngine;

public class KingdomUILabel : MonoBehaviour
{
    public GameObject MyKingdomBack;
    public GameObject EnemyKingdomBack;

    public UILabel KingdomId;

    public UILabel KingdomName;

    public UILabel KingName;

    public UILabel KingdomPopulation;

    public UIWidget TweenTarget;
    public UITweener Tween;
    bool addInfoVisible;

 
    public void Init(Data.KingdomData data)
    {
        // Without a game or user, the label keeps whatever text it had before.
        if (Core.Game == null || Core.Game.User == null)
            return;

        bool myKingdomActive = false;
        // The kingdom counts as the player's own if any of the user's cities has this kingdom's id
        // in its Point.Z.
        foreach (var point in Core.Game.User.Cities)
            if (point.Value.Point.Z == data.KingdomId)
            {
                myKingdomActive = true;
                break;
            }

        // Each background is toggled only when its state differs, so that SetActive is not called
        // needlessly.
        if (MyKingdomBack != null && MyKingdomBack.activeSelf != myKingdomActive)
            MyKingdomBack.SetActive(myKingdomActive);
        if (EnemyKingdomBack != null && EnemyKingdomBack.activeSelf == myKingdomActive)
            EnemyKingdomBack.SetActive(!myKingdomActive);

        if (KingdomId != null)
            KingdomId.text = data.KingdomId.ToString();

        if (KingdomName != null)
            KingdomName.text = data.Name;

        if (KingName != null)
        {
            var king = data.King;
            // A missing king or a non-positive id shows the placeholder text; an alliance with a
            // positive id adds a "[Tag] " prefix.
            if (king == null || king.Id <= 0)
            {
                KingName.text = Language.Common.Noo;
            }
            else
            {
                var alliance = king.Alliance;
                KingName.text = alliance == null || alliance.Id <= 0 ? king.Name : "[" + alliance.Tag + "] " + king.Name;
            }
        }

        if (KingdomPopulation != null)
            KingdomPopulation.text = string.Format(Language.Kingdom_Dialog.Jarls, data.LocationsCount.ToString());
    }

    
    static Camera _camera;

    public void UpdatePosition(Vector3 screenPosition)
    {
        // The UI camera is cached statically from the first UICamera and shared by all labels.
        if (!_camera)
            _camera = UICamera.list[0].GetComponent<Camera> ();

        // The screen point is converted to world space by the UI camera, then into the panel's
        // local space; z is flattened to keep the label on the panel plane.
        Vector3 newWorldPosition = LocationUIController.Panel.worldToLocal.MultiplyPoint3x4(_camera.ScreenToWorldPoint(screenPosition));
        newWorldPosition.z = 0;

        // Moves shorter than 0.5 local units (squared distance 0.25) are ignored to avoid jitter.
        if ((newWorldPosition - transform.localPosition).sqrMagnitude < 0.25f)
            return;
        
        transform.localPosition = newWorldPosition;
    }

    void OnDisable()
    {
        if (Tween != null && Tween.enabled)
            Tween.enabled = false;
    }

    public void SetAdditionalInfoVisibleForce(bool visible)
    {
        // Stops any tween and applies the alpha immediately; used when a label is taken from or
        // returned to the pool.
        if (Tween != null && Tween.enabled)
            Tween.enabled = false;
        if (TweenTarget != null)
            TweenTarget.alpha = visible ? 1 : 0;
        addInfoVisible = visible;
    }
    public void SetAdditionalInfoVisible(bool visible)
    {
        // Plays the tween only on an actual change, forward to show and in reverse to hide.
        if (Tween != null && addInfoVisible != visible)
        {
            addInfoVisible = visible;
            Tween.Play(visible);
        }
    }
}
