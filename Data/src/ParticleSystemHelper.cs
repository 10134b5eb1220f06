using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the particle systems under its object so that all effects can be switched off together,
/// e.g. while the map is scrolled, and on again afterwards.
/// </summary>
public class ParticleSystemHelper : MonoBehaviour
{
    private static readonly List<ParticleSystemHelper> _helpers = new List<ParticleSystemHelper>();

    private ParticleSystem[] _particles;

    public void Init(bool includeInactive)
    {
        _particles = GetComponentsInChildren<ParticleSystem>(includeInactive);
        _helpers.Add(this);
    }

    /// <summary>
    /// Shows or hides the particles of every helper that has been initialised.
    /// </summary>
    public static void Toggle(bool enable)
    {
        foreach (ParticleSystemHelper helper in _helpers)
        {
            foreach (ParticleSystem particle in helper._particles)
            {
                particle.renderer.enabled = enable;
            }
        }
    }

    private void OnDestroy()
    {
        _helpers.Remove(this);
    }
}
