/*
 * Timeline clip asset that creates a playable carrying this clip's Volume, which the track mixer
 * reads.
 */
using UnityEngine;
using UnityEngine.Playables;

public class TimelineBGMVolumeAsset : PlayableAsset
{
	[Range(0f, 1f)]
	public float Volume;

	public override Playable CreatePlayable(PlayableGraph graph, GameObject go)
	{
		var playable = ScriptPlayable<TimelineBGMVolumePlayable>.Create(graph);
		playable.GetBehaviour().Volume = Volume;
		return playable;
	}
}
