using System;
using UnityEngine;

/// <summary>
/// Moves a float linearly between from and to at forwardSpeed (towards to) or reverseSpeed (back to from),
/// in whole ways per second, and hands each value to onApplyValue.
/// </summary>
public class FloatLinearTweener : MonoBehaviour
{
	public float from;

	public float to = 1f;

	public float forwardSpeed = 1f;

	public float reverseSpeed = 1f;

	public Action<float> onApplyValue;

	/// <summary>
	/// Called with the direction when an end is reached; it may start the tweener again.
	/// </summary>
	public Action<bool> onFinished;

	/// <summary>
	/// True while going towards to.
	/// </summary>
	public bool direction { get; private set; } = true;

	private float factor;

	private bool playing;

	public float value
	{
		get { return Mathf.Lerp(from, to, factor); }
	}

	public void Set(float _factor, float _from, float _to, float _forwardSpeed, float _reverseSpeed, Action<float> _onApplyValue, Action<bool> _onFinished)
	{
		factor = _factor;
		from = _from;
		to = _to;
		forwardSpeed = _forwardSpeed;
		reverseSpeed = _reverseSpeed;
		onApplyValue = _onApplyValue;
		onFinished = _onFinished;
	}

	public void PlayForward()
	{
		direction = true;
		playing = true;
	}

	public void PlayReverse()
	{
		direction = false;
		playing = true;
	}

	/// <summary>
	/// Goes back to the start of the current direction and applies it.
	/// </summary>
	public void ResetToBeginning()
	{
		factor = direction ? 0f : 1f;
		onApplyValue.Execute(value);
	}

	void Update()
	{
		if (!playing)
			return;
		factor = Mathf.Clamp01(factor + (direction ? forwardSpeed : -reverseSpeed) * Time.deltaTime);
		onApplyValue.Execute(value);
		if (factor == (direction ? 1f : 0f))
		{
			playing = false;
			onFinished.Execute(direction);
		}
	}
}
