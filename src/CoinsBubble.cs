/*
 * Adds a shine effect to a coin bubble: the first call instantiates it from the Bubbles template,
 * centered on the bubble at unit scale, and later calls just reactivate it.
 */
using UnityEngine;

public class CoinsBubble : BubbleButton
{
	[SerializeField]
	private Animator animator;

	private Transform _shine;

	public void ShowShine()
	{
		if (_shine == null)
		{
			_shine = Object.Instantiate(Bubbles.GetShine());
			_shine.SetParent(base.transform);
			_shine.localPosition = Vector3.zero;
			_shine.localScale = Vector3.one;
			_shine.rotation = Quaternion.identity;
		}
		else
		{
			_shine.gameObject.SetActive(value: true);
		}
	}
}
