using Mimenia.SDK.Entities;
using UnityEngine;

/// <summary>
/// Вид расчищаемого препятствия: держит его части (ClearableObjectItem) и расчищает препятствие, когда стёрты все.
/// </summary>
public class ClearableObjectView : MonoBehaviour, IEntityView
{
	public EntityClearable Owner { get; private set; }

	public void Init(EntityBase _base, EntityData _data)
	{
		Owner = (EntityClearable)_base;
	}

	public void ItemCleared()
	{
		foreach (ClearableObjectItem item in GetComponentsInChildren<ClearableObjectItem>())
		{
			if (item.State != ClearableObjectItem.ClearState.ClearingEnd)
				return;
		}
		Owner.Cleared();
	}
}
