using UnityEngine;

/// <summary>
/// A channel that plays one clip at a time (SoundManager has one for music, one for effects). It
/// keeps what is set on it; the engine here has no audio output, so Play and Stop change nothing.
/// </summary>
public class SoundSource : MonoBehaviour
{
    public int Priority;
    public bool Loop;
    public float Volume = 1f;
    public AudioClip Clip;

    public void Play()
    {
    }

    public void Stop()
    {
    }
}
