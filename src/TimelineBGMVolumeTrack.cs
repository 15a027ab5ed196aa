/*
 * Timeline track for BGM volume clips, mixed by a mixer with one input per clip.
 */
using UnityEngine;
using UnityEngine.Timeline;
using UnityEngine.Playables;

[TrackClipType(typeof(TimelineBGMVolumeAsset))]
public class TimelineBGMVolumeTrack : TrackAsset
{
    public override Playable CreateTrackMixer(PlayableGraph graph, GameObject go, int inputCount)
	{
		return ScriptPlayable<TimelineBGMVolumeMixerPlayable>.Create(graph, inputCount);
	}
}
