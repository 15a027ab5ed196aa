/*
 * Task database holding quest entries, plus per-category settings whose formulas describe task
 * price, size, positions, item counts, weights and rewards. The indexer and the query methods cast
 * every entry to TaskData, so each entry is expected to be one. GetByCategory filters by one or
 * several quest types, and GetProducers finds tasks whose reward list includes a given item. The
 * static instance is read from DataManager.
 */
using System.Collections.Generic;
using Mimenia.SDK.Quests;
using Sirenix.OdinInspector;
using UnityEngine;

public class TaskDatabase : Database
{
    /// <summary>
    /// Pairs a reward item with a formula for its amount. The default multiplies the item's price P
    /// by the count C, so P 10 and C 4 give 40. Visibility defaults to Normal.
    /// </summary>
    [System.Serializable]
    public class CurrencyReward
    {
        public ItemData Type;

        [ExpressionArgument("P", 10f, "Цена текущего товара")]
        [ExpressionArgument("E", 10f, "Опыт текущего товара")]
        [ExpressionArgument("C", 1f, "Количество текущих товаров")]
        [ExpressionArgument("l", 1f, "Уровень товара")]
        [ExpressionArgument("L", 1f, "Уровень игрока")]
        public Expression PriceFormula = new Expression("P * C");

        public QuestRewardVisibility Visibility = QuestRewardVisibility.Normal;

        /// <summary>
        /// Parameterless constructor keeps the field defaults, including the P * C formula.
        /// </summary>
        public CurrencyReward()
        {
        }

        /// <summary>
        /// Builds the formula from the given expression text instead of the default.
        /// </summary>
        public CurrencyReward(ItemData _item, string _expression)
        {
            this.Type = _item;
            this.PriceFormula = new Expression(_expression);
        }
    }

    /// <summary>
    /// Formula set for one quest category. Fields under For Tasks shape the requested order and
    /// fields under For Rewards shape what it pays; each field lists its variables in
    /// ExpressionArgument attributes.
    /// </summary>
    [System.Serializable]
    public class CategorySettings
    {
        public QuestType Category;

        #region For Tasks

        [ExpressionArgument("L", 1f, "Уровень игрока")]
        [ExpressionArgument("R", 1f, "Фиксированная для данного заказа случайная величина.")]
        public Expression TaskPrice = new Expression("50 + 25*(R*3+L^1.3)");

        [ExpressionArgument("L", 1f, "Уровень игрока")]
        [ExpressionArgument("R", 1f, "Фиксированная для данного заказа случайная величина.")]
        public Expression TaskSize = new Expression("3 + 0.5*(L^0.5)");

        [ExpressionArgument("L", 1f, "Уровень игрока")]
        [ExpressionArgument("R", 1f, "Фиксированная для данного заказа случайная величина.")]
        public Expression TaskPositionsMax = new Expression("4");

        [ExpressionArgument("P", 10f, "Цена текущего товара")]
        [ExpressionArgument("PF", 100f, "Ориентировачная стоимость всего заказа")]
        [ExpressionArgument("S", 1f, "Место, занимаемое данным товаром в заказе")]
        [ExpressionArgument("SF", 4f, "Общее количество места в заказе")]
        [ExpressionArgument("L", 1f, "Уровень игрока")]
        [ExpressionArgument("R", 1f, "Фиксированная для данного заказа случайная величина.")]
        [ExpressionArgument("E", 10f, "Опыт текущего товара")]
        [ExpressionArgument("l", 1f, "Уровень товара")]
        public Expression TaskItemCount = new Expression("PF * S / (SF * P)");

        [Tooltip("Расчетная цена единицы товара. Нестандартные значения могут увеличить или уменьшить количество товаров в заказе в обход оптимизации цены.")]
        [ExpressionArgument("P", 10f, "Цена текущего товара")]
        [ExpressionArgument("S", 1f, "Место, занимаемое данным товаром в заказе")]
        [ExpressionArgument("L", 1f, "Уровень игрока")]
        [ExpressionArgument("R", 1f, "Фиксированная для данного заказа случайная величина.")]
        [ExpressionArgument("E", 10f, "Опыт текущего товара")]
        [ExpressionArgument("l", 1f, "Уровень товара")]
        public Expression TaskPositionPrice = new Expression(string.Empty);

        [Tooltip("Общая формула для расчета веса товара при выборе случаного из списка. Её задание может вызывать подтормаживания.")]
        [ExpressionArgument("W", 1f, "Вес товара")]
        [ExpressionArgument("l", 1f, "Уровень товара")]
        [ExpressionArgument("L", 1f, "Уровень игрока")]
        [ExpressionArgument("C", 1f, "Количество данного товара на складе")]
        [ExpressionArgument("A", 1f, "Количество активных запросов на данный товар")]
        public Expression TaskWeightFormula = new Expression(string.Empty);

        /// <summary>
        /// Currency rewards
        /// </summary>
        public List<CurrencyReward> CurrencyRewards = new List<CurrencyReward>();

        [ExpressionArgument("L", 1f, "Уровень игрока")]
        [ExpressionArgument("R", 1f, "Фиксированная для данного заказа случайная величина.")]
        [ExpressionArgument("P", 65f, "Общая цена заказа.")]
        [ExpressionArgument("PF", 75f, "Расчетная цена заказа.")]
        public Expression ItemDropProbability = new Expression("0.25 + R*0.25");

        #endregion For Tasks

        #region For Rewards

        [ExpressionArgument("L", 1f, "Уровень игрока")]
        [ExpressionArgument("R", 1f, "Фиксированная для данного заказа случайная величина.")]
        public Expression RewardSize = new Expression("2 + R * 2");

        [ExpressionArgument("L", 1f, "Уровень игрока")]
        [ExpressionArgument("R", 1f, "Фиксированная для данного заказа случайная величина.")]
        public Expression RewardPositionsMax = new Expression("1");

        [ExpressionArgument("P", 10f, "Цена текущего товара")]
        [ExpressionArgument("PF", 100f, "Ориентировачная стоимость всего заказа")]
        [ExpressionArgument("S", 1f, "Место, занимаемое данным товаром в заказе")]
        [ExpressionArgument("SF", 4f, "Общее количество места в заказе")]
        [ExpressionArgument("L", 1f, "Уровень игрока")]
        [ExpressionArgument("R", 1f, "Фиксированная для данного заказа случайная величина.")]
        [ExpressionArgument("E", 10f, "Опыт текущего товара")]
        [ExpressionArgument("l", 1f, "Уровень товара")]
        public Expression RewardItemCount = new Expression("1");

        [Tooltip("Расчетная цена единицы товара. Нестандартные значения могут увеличить или уменьшить количество товаров в заказе в обход оптимизации цены.")]
        [ExpressionArgument("P", 10f, "Цена текущего товара")]
        [ExpressionArgument("S", 1f, "Место, занимаемое данным товаром в заказе")]
        [ExpressionArgument("L", 1f, "Уровень игрока")]
        [ExpressionArgument("R", 1f, "Фиксированная для данного заказа случайная величина.")]
        [ExpressionArgument("E", 10f, "Опыт текущего товара")]
        [ExpressionArgument("l", 1f, "Уровень товара")]
        public Expression RewardPositionPrice = new Expression(string.Empty);

        [Tooltip("Общая формула для расчета веса товара при выборе случаного из списка. Её задание может вызывать подтормаживания.")]
        [ExpressionArgument("W", 1f, "Вес товара")]
        [ExpressionArgument("l", 1f, "Уровень товара")]
        [ExpressionArgument("L", 1f, "Уровень игрока")]
        [ExpressionArgument("C", 1f, "Количество данного товара на складе")]
        [ExpressionArgument("A", 1f, "Количество активных запросов на данный товар")]
        public Expression RewardWeightFormula = new Expression(string.Empty);

        #endregion
    }

    /// <summary>
    /// Several entries may share a Category; nothing in this file looks them up by it.
    /// </summary>
    public List<TaskDatabase.CategorySettings> Settings = new List<TaskDatabase.CategorySettings>();

    /// <summary>
    /// Hides the base indexer to return entries as TaskData; an entry of another type makes the
    /// cast throw.
    /// </summary>
    public new TaskData this[int id]
    {
        get
        {
            return (TaskData)base[id];
        }
    }

    /// <summary>
    /// Each call builds a new list; entries that are not TaskData make the cast throw.
    /// </summary>
    public List<DatabaseEntry> GetByCategory(QuestType cat)
    {
        return entries.FindAll(e => ((TaskData)e).Category == cat);
    }

    /// <summary>
    /// Same filter, matching an entry whose category is any of the given types.
    /// </summary>
    public List<DatabaseEntry> GetByCategory(params QuestType[] cat)
    {
        return entries.FindAll(e => cat.Contains(((TaskData)e).Category));
    }

    /// <summary>
    /// Scans every entry and keeps tasks whose reward items include the given item; the result is a
    /// new list, empty when none match.
    /// </summary>
    public List<TaskData> GetProducers(ItemData _item)
    {
        List<TaskData> result = new List<TaskData>();

        foreach (TaskData data in entries)
            if (data.RewardList.GetItems().Contains(_item))
                result.Add(data);

        return result;
    }

    /// <summary>
    /// Reads through DataManager each time rather than storing its own reference.
    /// </summary>
    public static TaskDatabase instance
    {
        get
        {
            return DataManager.tasks;
        }
    }


    /// <summary>
    /// Maps a category index to its QuestType name; an index with no defined member yields its
    /// number as text.
    /// </summary>
    public override string GetCategory(byte _index)
    {
        return ((QuestType)_index).ToString();
    }
}
