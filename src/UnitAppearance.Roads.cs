using System;
using UnityEngine;

/// <summary>
/// What walking asks of the look: the animator's walk flag, facing, the pause and the states a path position plays.
/// </summary>
public partial class UnitAppearance
{
	/// <summary>
	/// A state of the animator that a unit may play while it stands at a path position.
	/// </summary>
	[Serializable]
	public class AnimationState
	{
		[Tooltip("Состояние аниматора")]
		public string State;
	}

	[Tooltip("Узел, который сплющивается при нажатии")]
	public Transform ScalingNode;

	private bool reverted;

	public Animator Animator
	{
		get { return GetComponentInChildren<Animator>(); }
	}

	/// <summary>
	/// Faces left (the look mirrored along x) instead of right.
	/// </summary>
	public bool Reverted
	{
		get { return reverted; }
		set
		{
			reverted = value;
			transform.localScale = transform.localScale.SetX(Mathf.Abs(transform.localScale.x) * (value ? -1f : 1f));
		}
	}

	public void SetMoving(bool _moving)
	{
		if (Animator != null) Animator.SetBool("IsMoving", _moving);
	}

	public void Play(AnimationState _state)
	{
		if (Animator != null) Animator.Play(_state.State);
	}

	/// <summary>
	/// The unit stopped for a while: it stands.
	/// </summary>
	public void OnPause()
	{
		SetMoving(false);
	}
}
