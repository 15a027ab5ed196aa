using Mimenia.SDK;
using UnityEngine;

public class SoundEventHandler : MonoBehaviour
{
    AudioObject player;

    [SerializeField]
    bool remainOnDestroy;

    [SerializeField]
    bool preventOverlap = true;

    public void playSound(string _soundID)
    {
        // Nothing plays while sfx is off or before the active player has loaded.
        if (!SoundManager.sfx || !Player.Active.Loaded || string.IsNullOrEmpty(_soundID))
            return;

        if (player != null && preventOverlap)
            stopSound();

        player = AudioController.Play(_soundID, transform);

        if (player == null || remainOnDestroy)
            return;

        // Removing before adding leaves exactly one subscription, even if the same audio object
        // comes back.
        player.completelyPlayedDelegate -= OnSoundEnded;
        player.completelyPlayedDelegate += OnSoundEnded;
    }

    public void stopPermanent(float fade = -1)
    {
        stopSound(fade);
    }

    public void stopSound(float fade = -1)
    {
        if (player == null)
            return;

        player.completelyPlayedDelegate -= OnSoundEnded;

        // This is an assignment: stopAfterFadeOut becomes whether a positive fade was given. Zero
        // or the default -1 stops at once.
        if (player.stopAfterFadeOut = fade > 0)
            player.Stop(fade);

        else
            player.Stop();

        player = null;
    }

    /// <summary>
    /// Drops the handle once its clip has ended, so the next play does not stop a finished object; a
    /// clip that still plays after it keeps its handle.
    /// </summary>
    private void OnSoundEnded(AudioObject finished)
    {
        finished.completelyPlayedDelegate -= OnSoundEnded;
        if (finished == player)
            player = null;
    }

    private void OnDestroy()
    {
        if (!remainOnDestroy)
            stopSound();
    }
}
