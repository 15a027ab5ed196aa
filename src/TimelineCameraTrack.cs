/*
 * Camera track whose mixer is a TimelineCameraPlayable that never gets Init, so its null camera
 * syncs nothing.
 */
using UnityEngine;
using UnityEngine.Timeline;
using UnityEngine.Playables;

[TrackClipType(typeof(TimelineCameraAsset))]
public class TimelineCameraTrack : TrackAsset 
{
    public override Playable CreateTrackMixer(PlayableGraph graph, GameObject go, int inputCount)
    {
        return ScriptPlayable<TimelineCameraPlayable>.Create(graph, inputCount);
    }
}
