// Stand-in for ClockStone Audio Toolkit's AudioController: plays nothing, logs and records each sound or music asked for.
using System.Collections.Generic;
using UnityEngine;

public static class AudioController
{
    static readonly List<string> played = new List<string>();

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

    public static AudioObject PlayMusic(string _audioID)
    {
        Record("PlayMusic", _audioID);
        return null;
    }

    /// <summary>
    /// No music ever plays: null.
    /// </summary>
    public static AudioObject GetCurrentMusic()
    {
        return null;
    }

    static void Record(string _call, string _audioID)
    {
        played.Add(_audioID);
        Debug.Log("AudioController." + _call + "(\"" + _audioID + "\"): nothing is played");
    }
}
