using System;
using System.Collections.Generic;
using Mimenia.SDK.Quests;
using UnityEngine;

/// <summary>
/// Генератор заказов одного вида: его категория, предметы, которые он дает в награду, и готовые
/// (премейд) заказы.
/// </summary>
[Serializable]
public class TaskData : DatabaseEntry
{
    /// <summary>
    /// Предметы, которые заказы этого генератора дают в награду.
    /// </summary>
    [Serializable]
    public class Rewards
    {
        [Id(typeof(ItemDatabase))]
        public List<int> Items = new List<int>();

        public List<ItemData> GetItems()
        {
            return Items.ConvertAll(_id => ItemDatabase.instance[_id]);
        }
    }

    public QuestType Category;

    public Rewards RewardList = new Rewards();

    [Tooltip("Готовые заказы, выдаваемые по порядку")]
    public List<PremadeQuest> PremadeQuests = new List<PremadeQuest>();

    public override EntryTypes Type
    {
        get { return EntryTypes.Task; }
    }

    public override List<ScriptableObject> ComponentList()
    {
        return null;
    }

    public override string GetCategoryKey()
    {
        return Category.ToString();
    }

    public override byte GetCategoryID()
    {
        return (byte)Category;
    }

    public override void SetCategory(byte _categoryID)
    {
        Category = (QuestType)_categoryID;
    }
} // class TaskData
