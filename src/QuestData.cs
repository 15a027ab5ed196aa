/*
 * Describes one quest as a database entry: its category, texts, start requirements, rewards and
 * giver, with its stages read from a serialized actions-order object. The category enum is exposed
 * as a string key and a byte ID, and SetCategory casts a byte back, so byte and enum values map
 * one to one.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Mimenia.SDK;
using Mimenia.SDK.Items;

[ExecuteInEditMode]
[Serializable]
public class QuestData: DatabaseEntry
{
	public QuestCategory Category;
	public StringLocale Title, Description;
	[Tooltip("Уровень игрока с которого данный квест может быть запущен")]
	public  int Level = 1;
	[Tooltip("Список квестов, необходимых для завершения прежде чем данный квест может быть запущен")]
	public QuestData[] RequiredQuests = new QuestData[0];
	[Tooltip("Награда за выполнение квеста")]
	public Item[] Reward = new Item[0];
	[Tooltip("Префаб моба, дающего квест")]
	public GameObject GiverPrefab;
	[Tooltip("Квест может выполняться только на указанном уровне")]
	public bool LevelBinding = false;
	[Tooltip("Использовать ли отложенный запуск для квеста.")]
	public bool UsePending = true;
	[SerializeField]
	private GameObject holder;
	[SerializeField]
	private QuestActionsOrder order;

	public override EntryTypes Type
	{
		get { return EntryTypes.Quest;}
	}
	public GameObject Holder { get { return holder; } }
	public QuestActionsOrder Order
	{
		get
		{
			return order;
		}
	}
	/// <summary>
	/// Reads through Order, so a quest with no order object assigned throws here and in GetStage.
	/// </summary>
	public List<QuestActions> Stages
	{
		get
		{
			return Order.Acts;
		}
	}

	public QuestActions GetStage ( int _position )
	{
		return Stages.Get ( _position, null );
	}
	
	/// <summary>
	/// Quests have no component list; callers get null, not an empty list.
	/// </summary>
	public override List<ScriptableObject> ComponentList ()
	{
		return null;
	}

	public override string GetCategoryKey ()
	{
		return Category.ToString ( );
	}

	public override byte GetCategoryID ()
	{
		return ( byte ) Category;
	}

	public override void SetCategory ( byte _categoryID )
	{
		Category = (QuestCategory)_categoryID;
	}
}
