using System.Collections.Generic;
using Mimenia.SDK.Entities;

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
}
