// Stand-in for ClockStone Audio Toolkit's AudioController: plays nothing, logs and records each sound or music asked for; each sound is a silent AudioObject (under the given parent) until stopped, the music asked for one in place of the previous; a category volume set is only logged.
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
    /// Records the id and makes the sound's (silent) audio object.
    /// </summary>
    public static AudioObject Play(string _audioID)
    {
        return Play(_audioID, Vector3.zero, null);
    }

    public static AudioObject Play(string _audioID, Transform _parentObj)
    {
        return Play(_audioID, _parentObj != null ? _parentObj.position : Vector3.zero, _parentObj);
    }

    public static AudioObject Play(string _audioID, Vector3 _worldPosition, Transform _parentObj)
    {
        Record("Play", _audioID);
        AudioObject sound = new GameObject("Sound " + _audioID).AddComponent<AudioObject>();
        sound.transform.SetParent(_parentObj);
        sound.transform.position = _worldPosition;
        return sound;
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
