using UnityEngine;

public class PlaySoundMechanim : MonoBehaviour
{
    /// <summary>
    /// Воспроизводит звук по ключу
    /// </summary>
    /// <param name="_name">Ключ звука</param>
    public void Play(string _name)
    {
        // Empty keys are ignored instead of being passed to the audio lookup.
        if (string.IsNullOrEmpty(_name))
            return;

        AudioController.Play(_name, transform.position, null);
    }

    /// <summary>
    /// Second name for Play, so animation events can call either one.
    /// </summary>
    public void PlaySound(string _name)
    {
        Play(_name);
    }
}
