/*
 * Map bookmark marker whose sprite name is the bookmark type number, moved to a screen position
 * converted into the local space of LocationUIController.Panel.
 */
using UnityEngine;

/// <summary>
/// Location marks UI Bookmark
/// </summary>
public class LocationUIBookmark : MonoBehaviour
{
    public UISprite Sprite;

    private Transform _transform;
    private Transform cachedTransform
    {
        get
        {
            if (_transform == null)
            {
                _transform = transform;
            }
            return _transform;
        }
    }

    private static Camera _camera;

    public void SetBookmark(int bookmarkType = 1)
    {
        // Type 1, the default, selects the sprite named "1".
        Sprite.spriteName = bookmarkType.ToString();
    }

    public void UpdatePosition(Vector3 screenPosition)
    {
        if (!_camera)
        {
            // One UI camera, the first in UICamera.list, is cached and shared by all bookmarks.
            _camera = UICamera.list[0].GetComponent<Camera>();
        }

        Vector3 movedPosition = LocationUIController.Panel.worldToLocal.MultiplyPoint3x4(_camera.ScreenToWorldPoint(screenPosition));
        cachedTransform.localPosition = movedPosition;
    }
}
