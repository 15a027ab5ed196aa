using Mimenia.SDK.Entities;
using UnityEngine;

/// <summary>
/// Животное: производство, живущее в ближайшем загоне своего вида.
/// </summary>
public class EntityAnimal : EntityProducer
{
	public EntityYard Yard { get; private set; }

	public override void Start()
	{
		base.Start();
		float distance = float.MaxValue;
		foreach (EntityYard yard in Controller.GetEntities<EntityYard>())
		{
			float d = Vector3.Distance(yard.ViewObjectPosition, ViewObjectPosition);
			if (yard.UnitType != EntityData || d >= distance) continue;
			distance = d;
			Yard = yard;
		}
		if (Yard != null) Yard.Units.Add(this);
	}

	public override void Destroy(bool _isClearing = false, bool _removeViewObject = true)
	{
		if (Yard != null) Yard.Units.Remove(this);
		base.Destroy(_isClearing, _removeViewObject);
	}

	// added for roads
	/// <summary>
	/// The unit that walks the animal's view about its yard; null without one.
	/// </summary>
	public Unit unit
	{
		get { return GetViewComponentInChildren<Unit>(); }
	}
}
