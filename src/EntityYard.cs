using System.Collections.Generic;
using Mimenia.SDK.Entities;
using Mimenia.SDK.GUI;

/// <summary>
/// Загон: держит животных одного вида (значение "animal" записи — id их сущности).
/// </summary>
public class EntityYard : EntityBase
{
	public readonly List<EntityAnimal> Units = new List<EntityAnimal>();

	public EntityData UnitType
	{
		get { return EntityDatabase.instance[EntityData.GetValue("animal", -1)]; }
	}

	protected override void Init()
	{
		base.Init();
		ComponentMapObjectData map = GetData<ComponentMapObjectData>();
		map.OnSelectFirst += OnSelectFirst;
		map.OnSelectSecond += _selected => WindowBase.Open<UIFeedAnimalInterface>(this);
	}

	/// <summary>
	/// A tap not taken yet opens the feeding of the pen's animals and is left to the selection, whose second tap opens it again.
	/// </summary>
	private bool OnSelectFirst(bool _taken)
	{
		if (!_taken) WindowBase.Open<UIFeedAnimalInterface>(this);
		return _taken;
	}
}
