using UnityEngine;


/// <summary>
/// Эффект наклона камеры в пределах угла
/// </summary>
public class CameraFloatEffect : MonoBehaviour
{
    /// <summary>
    /// Угол наклона
    /// </summary>
    public float Angle = 2f;
    /// <summary>
    /// Период наклона
    /// </summary>
    public float Period = 2f;

    private float currentTime;

    /// <summary>
    /// При включении эффекта сбросить все параметры
    /// </summary>
    void OnEnable()
    {
        currentTime = 0;
        CameraHelper.Instance.SetRotation(0);
    }

    /// <summary>
    /// При выключении устанавливаем наклон на 0
    /// </summary>
    void OnDisable()
    {
        // The helper may already be gone when the scene unloads, so it is checked before use.
        if(CameraHelper.Instance != null)
            CameraHelper.Instance.SetRotation(0);
    }

    /// <summary>
    /// Update
    /// </summary>
    void Update()
    {
        currentTime += Time.deltaTime;
        // Wraps time into one period; subtracting instead of zeroing keeps the phase, e.g. Period
        // 2, time 2.1 becomes 0.1.
        if (currentTime > Period) currentTime -= Period;
                
        // Sine sway between -Angle and +Angle degrees; with Angle 2 and Period 2, time 0.5 gives
        // +2, time 1.5 gives -2.
        CameraHelper.Instance.SetRotation(Angle*Mathf.Sin(2*Mathf.PI*currentTime/Period));
    }        	
}
