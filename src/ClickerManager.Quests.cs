using System.Collections;
using System.Collections.Generic;
using Mimenia.SDK.Entities;
using Mimenia.SDK.Tools;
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
	/// Tells the player with the soaring text when the group's clickers come back, once all are used.
	/// </summary>
	public IEnumerator ShowAppearTimer(PrefabGroup _group)
	{
		if (_group == null || _group.AvailableCount > 0) yield break;
		yield return null;
		SoaringText.instance.Init(Clocks.SecToTime(_group.ReturnTime - Clocks.time), 2);
	}
}
