/*
 * Sets the Switcher's Mode to 1 when the Area reports unlocked and to 0 otherwise.
 */
using UnityEngine;




public class ModeSwitcherArea : MonoBehaviour {



	public ModeSwitcher Switcher;

	public Area Area;

	private void OnEnable()
	{
		if (Area != null)
		{
			Area.OnUnlocked += OnUnlock;
		}
	}

	private void OnDisable()
	{
		if (Area != null)
		{
			Area.OnUnlocked -= OnUnlock;
		}
	}

	private void OnUnlock(bool _b)
	{
		Switcher.Mode = _b ? 1 : 0;
	}
}
