// Stand-in for ClockStone Audio Toolkit's AudioController: plays nothing, logs and records each sound or music asked for; the music asked for is kept as a silent AudioObject; a category volume set is only logged.
using System.Collections.Generic;
using UnityEngine;

public static class AudioController
{
    static readonly List<string> played = new List<string>();
    static AudioObject music;

    /// <summary>
    /// Audio ids asked for by Play and PlayMusic, oldest first.
    /// </summary>
    public static IList<string> Played
    {
        get { return played.AsReadOnly(); }
    }

    public static void ClearPlayed()
    {
        played.Clear();
    }

    /// <summary>
    /// Records the id; no audio object is made, so the answer is null as for an unknown id.
    /// </summary>
    public static AudioObject Play(string _audioID)
    {
        Record("Play", _audioID);
        return null;
    }

    public static AudioObject Play(string _audioID, Transform _parentObj)
    {
        Record("Play", _audioID);
        return null;
    }

    public static AudioObject Play(string _audioID, Vector3 _worldPosition, Transform _parentObj)
    {
        Record("Play", _audioID);
        return null;
    }

    /// <summary>
    /// Records the id and makes the current music's (silent) audio object in place of the previous one.
    /// </summary>
    public static AudioObject PlayMusic(string _audioID)
    {
        Record("PlayMusic", _audioID);
        if (music != null)
        {
            Object.Destroy(music.gameObject);
        }
        music = new GameObject("Music " + _audioID).AddComponent<AudioObject>();
        return music;
    }

    /// <summary>
    /// The music last asked for, null before any (or once its object is gone).
    /// </summary>
    public static AudioObject GetCurrentMusic()
    {
        return music;
    }

    public static void SetCategoryVolume(string _name, float _volume)
    {
        Debug.Log("AudioController.SetCategoryVolume(\"" + _name + "\", " + _volume + ")");
    }

    static void Record(string _call, string _audioID)
    {
        played.Add(_audioID);
        Debug.Log("AudioController." + _call + "(\"" + _audioID + "\"): nothing is played");
    }
}
