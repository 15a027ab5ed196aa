using System.Collections;
using UnityEngine;

public partial class UnitAppearance
{
	/// <summary>
	/// Restarts the idle loop of the appearance on _owner; _routine holds the running loop.
	/// </summary>
	public static void StartAnimationLoop(UnitAppearance _appearance, MonoBehaviour _owner, ref Coroutine _routine)
	{
		if (_routine != null) _owner.StopCoroutine(_routine);
		_routine = _appearance != null ? _owner.StartCoroutine(_appearance.AnimationLoop()) : null;
	}

	private IEnumerator AnimationLoop()
	{
		while (true)
		{
			if (Animator != null) Animator.Play("Idle");
			yield return new WaitForSeconds(1f);
		}
	}
}
