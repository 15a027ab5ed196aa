using System;
using System.Collections.Generic;
using Mimenia.SDK.Entities;
using Mimenia.SDK.Plugins;

namespace Mimenia.SDK.Quests
{
    /// <summary>
    /// Заказы игрока: активные и сданные премейды (по ComplexID). Сдача заказа забирает его предметы
    /// и дает награду.
    /// </summary>
    public class Tasks : TaskManagerBasic
    {
        public new const string NameShort = "tsk";
        public new const string NameFull = "Tasks";

        public event Action OnUpdate;

        public readonly List<QuestInfo> ActiveQuests = new List<QuestInfo>();

        private readonly List<int> completed = new List<int>();

        public void QuestBegin(QuestInfo _quest)
        {
            _quest.State = QuestState.Active;
            ActiveQuests.Add(_quest);
            OnUpdate.Execute();
        }

        /// <summary>
        /// Hands the order in: with _takeItems its tasks are taken from the items first (false when they
        /// are short), then the reward is paid. An order handed in already is refused.
        /// </summary>
        public bool QuestComplete(QuestInfo _quest, bool _takeItems)
        {
            if (_quest.IsComplete) return false;
            if (_takeItems && !Player.Items.RemoveItems(_quest.Tasks.ToItems(), null, StatisticTag.NONE)) return false;
            Player.Items.AddItems(_quest.Rewards.ToItems(), null, StatisticTag.Reward);
            _quest.State = QuestState.Complete;
            ActiveQuests.Remove(_quest);
            if (_quest is PremadeQuest) completed.AddOnce(_quest.ComplexID);
            QuestCompleted(_quest);
            OnUpdate.Execute();
            return true;
        }

        public bool IsCompleted(PremadeQuest _quest)
        {
            return completed.Contains(_quest.ComplexID);
        }

        /// <summary>
        /// The premade quest may be given again.
        /// </summary>
        public void ResetCompletionFlag(int _complexId)
        {
            completed.Remove(_complexId);
        }

        public override EntityBase GetTarget()
        {
            return Player.Entities.GetEntity<EntityBoard>();
        }

        public override JsonObject Serialize()
        {
            List<object> quests = ActiveQuests.ConvertAll(_quest => (object)_quest.Serialize());
            return new JsonObject { { "q", new JsonArray(quests) }, { "c", new JsonArray(completed.ConvertAll(_id => (object)_id)) } };
        }

        /// <summary>
        /// A premade quest is saved as its id and owner only, so it is rebuilt from its TaskData.
        /// </summary>
        public override void Deserialize(JsonObject _data)
        {
            ActiveQuests.Clear();
            completed.Clear();
            foreach (object id in _data.Get("c", new JsonArray()))
            {
                completed.Add(id.Cast(-1));
            }
            foreach (object item in _data.Get("q", new JsonArray()))
            {
                JsonObject data = (JsonObject)item;
                TaskData owner = TaskDatabase.instance[data.Get("ow", -1)];
                PremadeQuest premade = owner != null ? owner.PremadeQuests.Find(_quest => _quest.ID == data.Get("id", -1)) : null;
                QuestInfo quest = premade != null ? premade.Clone() : new QuestInfo();
                quest.Deserialize(data);
                ActiveQuests.Add(quest);
            }
            OnUpdate.Execute();
        }
    } // class Tasks
} // namespace Mimenia.SDK.Quests
