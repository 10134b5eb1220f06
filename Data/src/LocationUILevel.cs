/*
 * Level tag for a map location. Init writes the level and picks a background sprite for the icon
 * type, and UpdatePosition moves the tag to a screen position in the local space of
 * LocationUIController.Panel.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary> Location Level Tag </summary>
public class LocationUILevel : MonoBehaviour
{
    /// <summary>
    /// Values combine as flags, but Init only finds the seven entries in _iconNames; any other
    /// combination makes the lookup throw KeyNotFoundException.
    /// </summary>
    [System.Flags]
    public enum IconType
    {
        Me = 1,
        Ally = 2,
        Enemy = 4,
        Resource = 16
    }

    private static readonly Dictionary<IconType, string> _iconNames = new Dictionary<IconType, string>
    {
        { IconType.Me, "blue" },
        { IconType.Ally, "green" },
        { IconType.Enemy, "red" },
        { IconType.Resource, "grey_round" },
        { IconType.Me | IconType.Resource, "blue_round" },
        { IconType.Ally | IconType.Resource, "green_round" },
        { IconType.Enemy | IconType.Resource, "red_round" }
    };

    /// <summary> Level marker image </summary>
    public UISprite Background;

    /// <summary> Level </summary>
    public UILabel LevelLabel;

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

    public void Init(int level, IconType type)
    {
        LevelLabel.text = level.ToString();
        // For example, Ally | Resource gives "green_round".
        Background.spriteName = _iconNames[type];
    }

    public void UpdatePosition(Vector3 screenPosition)
    {
        if (!_camera)
        {
            _camera = UICamera.list[0].GetComponent<Camera>();
        }

        // The screen point goes to world space through the UI camera, then into the panel's local
        // space.
        Vector3 movedPosition = LocationUIController.Panel.worldToLocal.MultiplyPoint3x4(_camera.ScreenToWorldPoint(screenPosition));
        cachedTransform.localPosition = movedPosition;
    }
}
