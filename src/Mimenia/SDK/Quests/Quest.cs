/*
 * Quest data that is saved as compact JSON under short keys. QuestReward extends an item with a
 * visibility flag. QuestInfo holds a quest's tasks, rewards, state and owner, and packs the owner
 * and quest IDs into one int. PremadeQuest persists only its identity and state, so its other
 * settings come from Unity serialization. The helper class turns task or reward lists into plain
 * Item arrays.
 */
using Mimenia.SDK.Items;
using Mimenia.SDK.Plugins;
using Mimenia.SDK.Tools;
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.Serialization;

namespace Mimenia.SDK.Quests
{
    [Serializable]
    public sealed class QuestReward : Item
    {
        [FormerlySerializedAs("visibility")]
        public QuestRewardVisibility Visibility;

        public QuestReward() { }
        public QuestReward(int _itemId, int _count, QuestRewardVisibility _visibility = QuestRewardVisibility.None)
            : base(_itemId, _count)
        {
            Visibility = _visibility;
        }
        public QuestReward(Item _item, QuestRewardVisibility _visibility = QuestRewardVisibility.None)
            : this(_item.id, (int)_item.Count, QuestRewardVisibility.None)
        {
            Visibility = _visibility;
        }
        public QuestReward(ItemData _item, int _count, QuestRewardVisibility _visibility = QuestRewardVisibility.None)
            : this(_item.id, _count, QuestRewardVisibility.None)
        {
            Visibility = _visibility;
        }
        /// <summary>
        /// The parameterless base constructor runs first, and then every field is filled from the
        /// JSON.
        /// </summary>
        public QuestReward(JsonObject _data)
        {
            Deserialize(_data);
        }

        /// <summary>
        /// These old accessors read and write the inherited id and Count, so they never hold data
        /// of their own.
        /// </summary>
        [Obsolete]
        public int itemID
        {
            get => _id;
            set => _id = value;
        }

        [Obsolete]
        public int itemCount
        {
            get => (int)Count;
            set => Count = value;
        }
        [Obsolete]
        public Item Item => this;

        public override string ToString()
        {
            return base.ToString() + ", " + Visibility;
        }

        
        public override void Deserialize(JsonObject _data)
        {
            base.Deserialize(_data);
            // If "v" is absent, the visibility falls back to None.
            Visibility = JSONHelper.Get(_data, "v", QuestRewardVisibility.None);
        }
        public override JsonObject Serialize()
        {
            JsonObject data = base.Serialize();
            data["v"] = Visibility;
            return data;
        }
    }

    [Serializable]
    public class QuestInfo : ISerializable<JsonObject>
    {
        [FormerlySerializedAs("type")]
        public QuestType Type;
        [FormerlySerializedAs("state")]
        public QuestState State;

        public sbyte questGiver = -1;
        [FormerlySerializedAs("tasks")]
        public List<QuestTask> Tasks = new List<QuestTask>();
        [FormerlySerializedAs("rewards")]
        public List<QuestReward> Rewards = new List<QuestReward>();

        public bool IsSkipable = true;
        [HideInInspector]
        public int OwnerID = -1;
        public short ID = -1;

        [NonSerialized]
        private long _time = -1;

        public QuestInfo() { }

        public TaskData Owner
        {
            // Looks up the owning task by OwnerID. The setter stores -1 when the value evaluates
            // to false.
            get => TaskDatabase.instance[OwnerID];
            set => OwnerID = value ? value.id : -1;
        }
        
        public int ComplexID => MakeComplexID(ID, OwnerID);

        /// <summary>
        /// The owner is stored as owner+1 in the high 16 bits and the quest ID in the low 16. For
        /// example, owner 3 and id 5 give (4&lt;&lt;16)|5 = 262149. GetOwnerID then returns 4-1 = 3
        /// and GetQuestID returns 5. An owner of -1 leaves the high bits zero, so the result is
        /// just the quest ID.
        /// </summary>
        public static int MakeComplexID(int _id, int _owner)
        {
            return ((_owner + 1) << 16) | _id;
        }
        public static int GetOwnerID(int _id)
        {
            return (_id >> 16) - 1;
        }
        public static int GetQuestID(int _id)
        {
            return _id & 0xFFFF;
        }

        public long time
        {
            get => _time;
            set => _time = value;
        }
        public bool IsComplete => State == QuestState.Complete;
        public bool Ready
        {
            get
            {
                // A completed quest counts as ready. Otherwise the current player must be able to
                // remove every task item, and an empty task list is ready.
                if (State == QuestState.Complete)
                    return true;
                foreach (QuestTask task in Tasks)
                {
                    if (!Player.Current.Items.CanRemoveItem(task))
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        public override string ToString()
        {
            StringBuilder buf = new StringBuilder();
            buf.AppendLine("Quest of type " + Type + " from " + questGiver);
            buf.AppendLine("Tasks: ");
            foreach (QuestTask task in Tasks)
                buf.AppendLine(task.ToString());
            buf.AppendLine("Reward: ");
            foreach (QuestReward rew in Rewards)
                buf.AppendLine(rew.ToString());

            return buf.ToString();
        }

        public virtual void Deserialize(JsonObject _data)
        {
            ID = JSONHelper.Get<short>(_data, "id", -1);
            OwnerID = JSONHelper.Get<int>(_data, "ow", -1);

            questGiver = JSONHelper.Get(_data, "g", (sbyte)-1);
            Type = JSONHelper.Get(_data, "t", QuestType.Bonus);
            State = JSONHelper.Get(_data, "st", QuestState.None);
            _time = JSONHelper.Get(_data, "tm", -1L);

            // A missing "task" or "rew" array keeps the existing list and does not clear it.
            JsonArray array = JSONHelper.Get<JsonArray>(_data, "task", null);
            if (array != null)
            {
                Tasks = new List<QuestTask>(array.Count);
                for (int t = 0; t < array.Count; t++)
                {
                    Tasks.Add(new QuestTask((JsonObject)array[t]));
                }
            }

            array = JSONHelper.Get<JsonArray>(_data, "rew", null);
            if (array != null)
            {
                Rewards = new List<QuestReward>(array.Count);
                for (int t = 0; t < array.Count; t++)
                {
                    Rewards.Add(new QuestReward((JsonObject)array[t]));
                }
            }
        }
        public virtual JsonObject Serialize()
        {
            JsonObject data = new JsonObject();
            // Fields equal to their load defaults are omitted to keep the JSON compact.
            if (ID >= 0)
                data["id"] = ID;
            if (OwnerID >= 0)
                data["ow"] = OwnerID;

            if (questGiver >= 0)
                data["g"] = questGiver;
            if (Type != QuestType.Bonus)
                data["t"] = Type;
            if (State != QuestState.None)
                data["st"] = State;
            // The time is written only while it is later than Clocks.time. A past time is dropped
            // and comes back as -1 on load.
            if (time > Clocks.time)
                data["tm"] = time;

            data["task"] = Tasks.Serialize();
            data["rew"] = Rewards.Serialize();

            return data;
        }
        public QuestInfo Clone()
        {
            // MemberwiseClone is shallow, so the copy shares its Tasks and Rewards lists with the
            // original.
            QuestInfo info = MemberwiseClone() as QuestInfo;

            return info;
        }
    }

    [Serializable]
    public class PremadeQuest : QuestInfo
    {
        [Tooltip("Требуемый уровень игрока")]
        [FormerlySerializedAs("levelNeeded")]
        public byte Level = 1;
        [Tooltip("Требуемые завершенные премейды")]
        [FormerlySerializedAs("previousQuests")]
        public List<int> PreviousQuests = new List<int>();
        [Tooltip("Требуемые запущенные/завершенные квесты")]
        public List<int> RequiredQuests = new List<int>();



        public PremadeQuest() { }

        public override void Deserialize(JsonObject _data)
        {
            // Only id, owner and state are read, and the state defaults to Started instead of
            // None. Tasks, rewards and time keep their current values.
            ID = JSONHelper.Get<short>(_data, "id", -1);
            OwnerID = JSONHelper.Get<short>(_data, "ow", -1);
            State = JSONHelper.Get(_data, "st", QuestState.Started);
        }
        public override JsonObject Serialize()
        {
            JsonObject data = new JsonObject();
            // The id is always written, even when it is -1, but the owner is written only when it
            // is non-negative.
            data.Add("id", ID);
            if (OwnerID >= 0)
                data.Add("ow", OwnerID);
            data["st"] = State;

            return data;
        }


        /// <summary>
        /// This hides the base Clone so the copy comes back typed as PremadeQuest. It is still
        /// shallow, so the list fields are shared.
        /// </summary>
        public new PremadeQuest Clone()
        {
            PremadeQuest quest = MemberwiseClone() as PremadeQuest;
            return quest;
        }

    }

    public static class _QuestHelper
    {
        /// <summary>
        /// Copies the references into a new Item array of the same length and order. The backward
        /// loop still fills every index.
        /// </summary>
        public static Item[] ToItems(this IList<QuestTask> _tasks)
        {
            Item[] tasks = new Item[_tasks.Count];
            for (int t = _tasks.Count - 1; t >= 0; t--)
            {
                tasks[t] = _tasks[t];
            }
            return tasks;
        }
        public static Item[] ToItems(this IList<QuestReward> _tasks)
        {
            Item[] tasks = new Item[_tasks.Count];
            for (int t = _tasks.Count - 1; t >= 0; t--)
            {
                tasks[t] = _tasks[t];
            }
            return tasks;
        }
    }
}
