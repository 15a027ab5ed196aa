/*
 * When a version update crosses a pack's target version, destroys every player entity in the
 * pack's categories and entity types. An entity with a job queue first has all queued jobs run to
 * completion. Each resulting drop is then spawned as an item object near the entity, so its
 * production is returned to the player.
 */
using System;
using Mimenia.SDK;
using Mimenia.SDK.Entities;
using Mimenia.SDK.Items;
using UnityEngine;

/// <summary>
/// Компонент, видаляющий сущности целых категорий, или полностью
/// удаляющий заданные сущности при обновлении версии.
/// Также возвращает ресурсы обратно игроку.
/// </summary>
public class VCRemoveEntities : VCReactor<VCRemoveEntities.VersionUpdateInfo>
{
	[Serializable]
	public class VersionUpdateInfo : VCPackBase
	{
		/// <summary>
		/// A new pack starts with one category, the enum's default value.
		/// </summary>
		public EntityCategory[] Categories = new EntityCategory[1];
		public EntityData[] Entities = new EntityData[0];
	}

	protected override void ApplyPack(Player _player, VersionUpdateInfo _pack)
	{
		foreach (var entityCategory in _pack.Categories)
		{
			foreach (var entity in _player.Entities.GetEntities(entityCategory))
			{
				Apply(entity);
			}
		}
		
		foreach (var entityData in _pack.Entities)
		{
			foreach (var entity in _player.Entities.GetEntities(entityData))
			{
				Apply(entity);
			}
		}
	}

	private void Apply(EntityBase _ent)
	{
		var jobQueueData = _ent.GetData<ComponentJobQueueData>();
		if (jobQueueData != null)
		{
			// Jobs are run until none remain, so every drop is collected before the entity is
			// destroyed.
			while (jobQueueData.GotJob())
			{
				jobQueueData.DoCurrentJob();
			}

			foreach (EntityDrop drop in jobQueueData.GetDrop())
			{
				ItemObject.Create((Item)(EntityProduction)drop, _ent.ViewObjectWorldPosition + Extensions.RandomXZ(Vector3.one, -1, 1));
			}
		}
		_ent.Destroy(false, true);
	}
}
