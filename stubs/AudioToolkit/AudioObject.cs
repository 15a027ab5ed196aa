// Stand-in for ClockStone Audio Toolkit's AudioObject: a sound being played; silent, never playing.
using UnityEngine;

public class AudioObject : MonoBehaviour
{
    public delegate void AudioEventDelegate(AudioObject _audioObject);

    /// <summary>
    /// Called once the sound has played to its end or was stopped.
    /// </summary>
    public AudioEventDelegate completelyPlayedDelegate;

    public bool stopAfterFadeOut = true;

    public float volume { get; set; } = 1f;

    public bool IsPlaying()
    {
        return false;
    }

    public void Stop()
    {
        Stop(0f);
    }

    public void Stop(float _fadeOutLength)
    {
        if (completelyPlayedDelegate != null)
        {
            completelyPlayedDelegate(this);
        }
    }
}
