using Mimenia.SDK;
using Mimenia.SDK.Entities;

public partial class EntityData
{
	/// <summary>
	/// What a player pays to build the entity; null when it has no price.
	/// </summary>
	public EntityBuildData GetPack(Player _player)
	{
		return Price.Data != null ? new EntityBuildData(Price) : null;
	}
}
