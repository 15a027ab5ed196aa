// Stand-in for ClockStone Audio Toolkit's AudioObject: a sound being played; silent, it plays until stopped (faded out over the given seconds), then its object goes.
using System.Collections;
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

    bool playing = true;

    public bool IsPlaying()
    {
        return playing;
    }

    public void Stop()
    {
        Stop(0f);
    }

    public void Stop(float _fadeOutLength)
    {
        if (_fadeOutLength > 0f && playing)
        {
            StartCoroutine(FadeOut(_fadeOutLength));
            return;
        }
        Finish();
    }

    IEnumerator FadeOut(float _length)
    {
        float start = volume;
        for (float t = 0f; t < _length; t += Time.deltaTime)
        {
            volume = start * (1f - t / _length);
            yield return null;
        }
        volume = 0f;
        Finish();
    }

    void Finish()
    {
        if (!playing)
        {
            return;
        }
        playing = false;
        if (completelyPlayedDelegate != null)
        {
            completelyPlayedDelegate(this);
        }
        Destroy(gameObject);
    }
}
