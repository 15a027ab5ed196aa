/*
 * Turns an experience item held in the player's inventory into levels, using a table where each
 * entry gives the experience cost of a level and the items it grants. check spends the current
 * level's cost, grants the reward of the level being reached and increments the level, repeating
 * while enough experience remains. Reward effects are collected in a delayed-effect block and kept
 * in a static field until ApplyRewardEffects replays them on the next level-up. The extension
 * methods read the same table, indexed by level minus one.
 */
using System;
using System.Collections.Generic;
using Mimenia.SDK.Entities;
using Mimenia.SDK.Items;
using static PlayerItems;
using Mimenia.SDK.Plugins;
using Mimenia.SDK.Road;
using UnityEngine;
using Object = UnityEngine.Object;

#pragma warning disable 649

namespace Mimenia.SDK
{
	[Serializable]
	public class SingleLevedData
	{
		public int tutorialQuests;
		public int easyQuests;
		public int experience = 100;
		public float challengeChance = 0.05f;
		public List<Item> reward = new List<Item>();
	}

	/// <summary>
	/// Как игрок получает опыт и уровни.
	/// </summary>
	public class PlayerExperience : MonoBehaviour
	{
		public SingleLevedData[] levels;

		public static PlayerLevelHandler LevelUpEvent;
		
		public static PlayerExperience instance
		{
			get { return DataManager.levelData; }
		}

		public static int maxExp
		{
			get
			{
				// A level at or past the table length yields -1, which ends the loop in check, so
				// the reward read at levels[level] never runs past the table.
				return Player.Current.level >= instance.levels.Length 
					? -1 
					: instance.levels[Player.Current.level - 1].experience;
			}
		}

		/// <summary>
		/// Holds the effects of the latest level-up reward until ApplyRewardEffects executes them;
		/// it is set to null afterwards, so a stack is executed at most once.
		/// </summary>
		private static EffectStack lastRewardStack = null;

		/// <summary>
		/// Дополнить награду предыдущего уровня, раньше делалось типа RemoveItem(stack), но был глюк - уровень получался высокий
		/// </summary>
		public static void ApplyRewardEffects()
		{
			if (lastRewardStack != null)
			{
				foreach (OnItemUpdateStack update in lastRewardStack.Stack)
				{
					update.Object = null;
				}
				Player.Current.Items.EffectDelayExecute(lastRewardStack, -1f);
				lastRewardStack = null;
			}
		}
		
		/// <summary>
		/// Во время вызова метода игрок удаляет ровно `maxExp` опыта. и повышает уровень если есть свободный. А так же выдает награду за уровень.
		/// </summary>
		public static void check()
		{
			// maxExp is read again after each pass because the cost depends on the new level.
			// Example: costs 100 then 200 and 350 experience held: level 1→2 (250 left), 2→3 (50
			// left), then the loop stops.
			for (int exp = maxExp, itemId = ItemDatabase.instance.expId; 
				exp > 0 && Player.Current.Items.ItemCount(itemId) >= exp;
				exp = maxExp)
			{
				// Убираем опыт не разделяя эффект, особенно важно делать это до увеличения уровня
				Player.Current.Items.RemoveItem(itemId, exp, null, StatisticTag.LEVELUP);
				// Дополняем информацией о статистиках предидущей награды, чтобы сработало `RemoveMission`, если на клиенте есть квест `получить уровень`
				ApplyRewardEffects();
				// Items added between EffectDelayBegin and EffectDelayEnd come back as one stack,
				// stored instead of executed here.
				Player.Current.Items.EffectDelayBegin();
				Player.Current.Items.AddItems(instance.levels[Player.Current.level].reward, instance.gameObject, StatisticTag.LEVELUP, ProcessMethod.NoCheck);
				lastRewardStack = Player.Current.Items.EffectDelayEnd();
				Player.Current.level++;
			}
		}

		/// <summary>
		/// Always returns the basic and bank currency as two items; counts come from that level's
		/// reward and stay 0 when the level is out of range or lacks the item.
		/// </summary>
		public static List<Item> BasicReward(int level)
		{
			List<Item> basicReward = new List<Item>();
			basicReward.Add(new Item(ItemDatabase.instance.basicCurrencyId, 0));
			basicReward.Add(new Item(ItemDatabase.instance.bankCurrencyId, 0));
			if(level < 1 || level > instance.levels.Length)
				return basicReward;
			
			foreach (Item item in basicReward)
			{
				Item reward = instance.levels[level - 1].reward.Find(r => r.id == item.id);
				if(reward != null)
					item.Count = reward.Count;
			}
			return basicReward;
		}

		public static int ExpAtLevel(int _level)
		{
			if (!instance.levels.IsInRange(_level - 1))
				return 0;
			return instance.levels[_level - 1].experience;
		}
	}

	public static class _PlayerExperience
	{
		public static int ExpNeedToLevel(this Player _player)
		{
			if (!PlayerExperience.instance.levels.IsInRange(_player.level - 1))
				return 0;
				
			// Not clamped: holding more experience than the cost gives a negative result.
			return PlayerExperience.instance.levels[_player.level - 1].experience - (int) _player.Items.Experience.Count;
		}

		public static int ExpNeedToLevel(this Player _player, int _level)
		{
			if(_player.level >= _level)
				return 0;
			int exp = 0;
			// Sums the costs from the current level up to the target. Example: level 2 to 4 adds
			// entries 1 and 2, then subtracts held experience and clamps at 0.
			for (int level = _player.level - 1; level < _level - 1; level++)
			{
				if(PlayerExperience.instance.levels.IsInRange(level))
					exp += PlayerExperience.instance.levels[level].experience;
			}

			return Mathf.Max(exp - (int) _player.Items.Experience.Count, 0);
		}
		
		public static void LevelUp(this Player _player)
		{
			_player.Items.AddItem(_player.Items.Experience.id, _player.ExpNeedToLevel(), null, StatisticTag.LEVELUP, ProcessMethod.SkipCallback);
		}

		public static int LevelQuater(this Player _player)
		{
			// Counts how many whole quarters of the current cost are held, capped at 3. Example:
			// cost 100 gives a unit of 25; 60 experience gives 2. A cost under 4 gives a unit of 0
			// and returns 0.
			int unit = PlayerExperience.instance.levels[_player.level - 1].experience >> 2;
			if (unit == 0) return 0;
			unit = (int) _player.Items.Experience.Count / unit;
			if (unit <= 0) return 0;
			if (unit >= 3) return 3;

			return unit;
		}
	}
}
