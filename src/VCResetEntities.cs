using System;
using Mimenia.SDK;
using Mimenia.SDK.Entities;

/// <summary>
/// Компонент создан для сброса позиции сущностей во время обновления версии.
/// Используется, если дизайнеры поменяли стартовый макет или необходимо перенести
/// какую-либо сущность для старых игроков.
/// </summary>
public class VCResetEntities : VCReactor<VCResetEntities.VersionUpdateInfo>
{
	
	[Serializable]
	public class VersionUpdateInfo : VCPackBase
	{
		public EntityCategory[] Categories = new EntityCategory[1];
		public EntityData[] Entities = new EntityData[0];
	}

	protected override void ApplyPack(Player _player, VersionUpdateInfo _pack)
	{
		foreach (var entityCategory in _pack.Categories)
		{
			foreach (var entityBase in _player.Entities.GetEntities(entityCategory))
			{
				ResetEnt(entityBase);
			}
		}
		
		foreach (var entityBase in _pack.Entities)
		{
			foreach (var entBase in _player.Entities.GetEntities(entityBase))
			{
				ResetEnt(entBase);
			}
		}
	}

	private void ResetEnt(EntityBase _ent)
	{
		// Entities that have been moved or changed away from their defaults keep their position.
		if (!_ent.IsDefault || _ent.Defaults == null) return;
		
		_ent.ViewObjectPosition = _ent.Defaults.Position;
	}
}
