using UnityEngine;

/// <summary>
/// Класс для управления камерой
/// </summary>
public class CameraHelper : MonoBehaviour
{
    private static CameraHelper _instance;
    /// <summary>
    /// Экземпляр
    /// </summary>
    public static CameraHelper Instance
    {
        // Falls back to a scene search if Awake has not run yet; can still return null when no
        // CameraHelper exists.
        get
        {
            if (_instance == null)
                _instance = GameObject.FindObjectOfType(typeof(CameraHelper)) as CameraHelper;
            return _instance;
        }
    }

    void Awake()
    {
        // The last instance to wake replaces any earlier one.
        _instance = this;
    }

    public Camera TargetCamera;

    /// <summary>
    /// Получить/установить позицию камеры
    /// </summary>
    public Vector3 position
    {
        get
        {
            return transform.position;
        }
        set
        {
            transform.position = value;
        }
    }

    /// <summary>
    /// Получить/установить локальные углы камеры
    /// </summary>
    public Vector3 localEulerAngles
    {
        get
        {
            return transform.localEulerAngles;
        }
        set
        {
            transform.localEulerAngles = value;
        }
    }

    /// <summary>
    /// Получить/установить растояние камеры от точки 0 (для симметрии минус :))
    /// </summary>
    public float CameraDistance
    {
        get
        {
            // The camera sits on negative local z, so the distance is the negated z: z of -50
            // reads as 50.
            return -TargetCamera.transform.localPosition.z;
        }
        set
        {
            Vector3 pos = TargetCamera.transform.localPosition;
            pos.z = -value;
            TargetCamera.transform.localPosition = pos;
        }
    }

    /// <summary>
    /// Установить объектив камеры
    /// </summary>
    /// <param name="p">Истина для установки ортографического объектива</param>
    public void SetOrthographic(bool p)
    {
        TargetCamera.orthographic = p;
        // The sort mode is set to orthographic even when p is false.
        TargetCamera.transparencySortMode = TransparencySortMode.Orthographic;
    }

    /// <summary>
    /// Установить фокусное расстояние объектива камеры
    /// </summary>
    public void SetFieldOfView(float FieldOfView)
    {
        TargetCamera.fieldOfView = FieldOfView;
    }

    /// <summary>
    /// Установить угол камеры относительно 0
    /// </summary>
    public void SetAngle(float CameraAngle)
    {
        // Tilts around x only; the angle is negated, so 30 gives a local x rotation of -30.
        transform.localEulerAngles = new Vector3(-CameraAngle, 0, 0);
    }

    /// <summary>
    /// Установить позицию камеры
    /// </summary>
    public void SetPosition(Vector2 position)
    {
        transform.position = position;
    }

    /// <summary>
    /// Получить/Установить размер камеры для ортографического объектива
    /// </summary>
    public float OrthographicSize
    {
        get
        {
            return TargetCamera.orthographicSize;
        }
        set
        {
            TargetCamera.orthographicSize = value;
        }
    }

    /// <summary>
    /// Rolls the child camera around z, leaving the rig's own rotation to SetAngle.
    /// </summary>
    internal void SetRotation(float rotation)
    {
        TargetCamera.transform.localEulerAngles = new Vector3(0, 0, rotation);
    }
}
