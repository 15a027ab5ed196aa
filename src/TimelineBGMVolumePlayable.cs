/*
 * Per-clip behaviour holding the volume the mixer weighs and blends.
 */
using UnityEngine.Playables;

public class TimelineBGMVolumePlayable : PlayableBehaviour
{
	public float Volume;
}
