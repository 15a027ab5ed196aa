/*
 * Mixes the volume clips active on a BGM track each frame and applies the result to the current
 * music, if there is any.
 */
using UnityEngine;
using UnityEngine.Playables;

public class TimelineBGMVolumeMixerPlayable : PlayableBehaviour
{
	public override void ProcessFrame(Playable playable, FrameData info, object playerData)
	{
		var value = 0.0f;
		var numInputs = playable.GetInputCount();
		var inputWeightSum = 0.0f;

		for (var i = 0; i < numInputs; i++)
		{
			var inputWeight = playable.GetInputWeight(i);

			// Clips with no weight, such as those outside their time range, do not count.
			if (inputWeight <= 0.0f) continue;
			
			inputWeightSum += inputWeight;

			var input = (ScriptPlayable<TimelineBGMVolumePlayable>) playable.GetInput(i);
			var behaviour = input.GetBehaviour();
			value += behaviour.Volume*inputWeight;
		}

		// Weight not covered by clips blends toward full volume. One clip at 0.2 with weight 0.5
		// gives 0.1, then Lerp(1, 0.1, 0.5) = 0.55; with no clips the value is 1.
		value = Mathf.Lerp(1f, value, inputWeightSum);
		
		SetVolume(value);
	}

	public static void SetVolume(float _volume)
	{
        var httpBGM = AudioController.GetCurrentMusic();
        if (httpBGM != null) httpBGM.volume = _volume;
    }
}
