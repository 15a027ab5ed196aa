using Mimenia.SDK;
using Mimenia.SDK.Entities;

public partial class ItemData
{
	/// <summary>
	/// The entity's recipe that makes this item; null when the entity makes none.
	/// </summary>
	public ItemCraftData GetRecipe(EntityData _entity)
	{
		ComponentJobQueueSettings settings = _entity.GetSettings<ComponentJobQueueSettings>();
		return settings != null ? settings.GetRecipe(this) : null;
	}
}
