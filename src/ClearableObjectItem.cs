using UnityEngine;

/// <summary>
/// Часть расчищаемого препятствия (EntityClearable): её стирают, водя по ней предметом (UIClearableObject).
/// Когда стёрты все части, препятствие расчищено.
/// </summary>
public class ClearableObjectItem : MonoBehaviour
{
	public enum ClearState
	{
		Idle,
		Clearing,
		ClearingEnd
	}

	public float Life = 1f;
	public float DamagePerSecond = 1f;

	[Tooltip("Вид препятствия, которому принадлежит часть")]
	public ClearableObjectView Owner;

	private ClearState state;

	public ClearState State
	{
		get { return state; }
		set
		{
			state = value;
			if (value == ClearState.ClearingEnd)
				Owner.ItemCleared();
		}
	}
}
