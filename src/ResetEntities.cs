/*
 * When a player finishes loading, moves every default entity of the listed categories and entity
 * types back to its default position. Entities not marked default, or without defaults, stay where
 * they are. Subscribes in Awake and unsubscribes in OnDestroy.
 */
using UnityEngine;
using Mimenia.SDK;
using Mimenia.SDK.Entities;

public class ResetEntities : MonoBehaviour
{
	public EntityCategory[] Categories;
	public 	EntityData[] Entities;

	private void Awake()
	{
		Player.OnLoaded += ResetPos;
	}

	private void OnDestroy()
	{
		Player.OnLoaded -= ResetPos;
	}

	private void ResetPos(Player _player, bool _b)
	{
		foreach (var entityCategory in Categories)
		{
			foreach (var entityBase in _player.Entities.GetEntities(entityCategory))
			{
				ResetEnt(entityBase);
			}
		}
		
		foreach (var entityBase in Entities)
		{
			foreach (var entBase in _player.Entities.GetEntities(entityBase))
			{
				ResetEnt(entBase);
			}
		}
	}

	private void ResetEnt(EntityBase _ent)
	{
		if (!_ent.IsDefault || _ent.Defaults == null) return;
		
		_ent.ViewObjectPosition = _ent.Defaults.Position;
	}
}
