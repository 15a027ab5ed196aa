using System;
using Mimenia.SDK.Entities;

/// <summary>
/// Препятствие, которое расчищают, водя предметом по его частям (UIClearableObject); пока идёт
/// расчистка, его нельзя выбрать.
/// </summary>
public class EntityClearable : EntityCollectable
{
	/// <summary>
	/// The clearing ended: true when the obstacle is cleared.
	/// </summary>
	public event Action<bool> OnClearEnd;

	public void ClearingBegin()
	{
		GetData<ComponentMapObjectData>().IsClickableSet(this, false, 10);
	}

	public void ClearingEnd()
	{
		GetData<ComponentMapObjectData>().IsClickableReset(this);
		OnClearEnd.Execute(Lives <= 0);
	}
}
