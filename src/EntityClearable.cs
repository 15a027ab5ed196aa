using System;
using Mimenia.SDK.Entities;
using Mimenia.SDK.GUI;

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

	/// <summary>
	/// A tap not taken yet opens the clearing panel instead of taking a life, and is taken.
	/// </summary>
	protected override bool OnTap(bool _taken)
	{
		if (!_taken) WindowBase.Open<UIClearableObject>(this);
		return true;
	}

	public void ClearingBegin()
	{
		GetData<ComponentMapObjectData>().IsClickableSet(this, false, 10);
	}

	public void ClearingEnd()
	{
		GetData<ComponentMapObjectData>().IsClickableReset(this);
		OnClearEnd.Execute(Lives <= 0);
		// added for panels: a clearing that wore every part away collects the obstacle
		if (Lives <= 0)
			CollectLivesChange();
	}

	// added for panels
	/// <summary>
	/// Every part is worn away (ClearableObjectView): the obstacle has lost its life, and goes when the clearing ends.
	/// </summary>
	public void Cleared()
	{
		Lives = 0;
	}
}
