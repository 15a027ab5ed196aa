using Mimenia.SDK;
using Mimenia.SDK.Entities;

public partial class ItemData
{
	/// <summary>
	/// The recipe of this item in _entity's job queue; null when the entity makes none.
	/// </summary>
	public ItemCraftData GetRecipe(EntityBase _entity)
	{
		return GetRecipe(_entity.EntityData);
	}
}
