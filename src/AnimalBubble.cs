using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Бабл загона: какое животное в нём живёт.
/// </summary>
public class AnimalBubble : Bubble
{
	[SerializeField]
	private Image icon;

	public void Init(EntityYard _yard)
	{
		icon.sprite = _yard.UnitType.icon;
	}
}
