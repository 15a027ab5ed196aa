using System.Collections;
using System.Collections.Generic;
using Mimenia.SDK.Entities;
using UnityEngine;

public partial class ClickerManager
{
	/// <summary>
	/// The player's clicker entities of the groups, with their group; _active keeps only those that can be clicked now.
	/// </summary>
	public Dictionary<EntityBase, ClickerGroup> GetGroupEntities(List<int> _groups, bool _active = true)
	{
		var result = new Dictionary<EntityBase, ClickerGroup>();
		foreach (EntityClicker clicker in Player.Entities.GetEntities<EntityClicker>())
		{
			ClickerGroup group = groups.Find(g => _groups.Contains(g.index) && g.Clickers.Exists(c => c.Object == clicker.EntityData));
			if (group != null && (!_active || clicker.IsActive)) result.Add(clicker, group);
		}
		return result;
	}

	/// <summary>
	/// Tells when the group's clickers come back.
	/// </summary>
	public IEnumerator ShowAppearTimer(PrefabGroup _group)
	{
		if (_group == null) yield break;
		yield return null;
		Debug.Log("Clickers available: " + _group.AvailableCount);
	}
}
