/*
 * Plays the sound named by audioID on this transform at start, on enable or on disable, as chosen.
 * It keeps the last handle so StopOnDisable can fade that sound out.
 */
using UnityEngine;

public class PlaySoundOnStart : MonoBehaviour
{

    public string audioID;
    public bool PlayOnStart;
    public bool PlayOnEnable;
    public bool PlayOnDisable;

    public bool StopOnDisable;

    AudioObject sound;
    // Use this for initialization
    void Start()
    {
        if (PlayOnStart)
            Play();
    }

    private void OnEnable()
    {
        if (PlayOnEnable)
            Play();
    }

    private void OnDisable()
    {
        if (PlayOnDisable)
            Play();

        if(StopOnDisable && sound != null)
        {
            if(sound.IsPlaying())
            {
                // Unparented so its one-second fade is not tied to this object going inactive.
                sound.transform.parent = null;
                sound.Stop(1f);
            }
            sound = null;
        }
    }

    public void Play()
    {
        if (!string.IsNullOrEmpty(audioID))
            sound = AudioController.Play(audioID, transform);
    }
}
