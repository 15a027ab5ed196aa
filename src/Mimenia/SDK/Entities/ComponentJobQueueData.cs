using System;
using System.Collections.Generic;
using Mimenia.SDK.Items;
using Mimenia.SDK.Plugins;
using Mimenia.SDK.Tools;
using UnityEngine;

namespace Mimenia.SDK.Entities
{
    /// <summary>
    /// The jobs of an entity: the first of the queue runs on the clock, the others wait in the queue slots;
    /// a finished job leaves its product as a drop until the drops are claimed. The next job waits while the
    /// producer's drop is full.
    /// </summary>
    public class ComponentJobQueueData : ComponentData<ComponentJobQueueSettings>
    {
        public static event Action<ComponentJobQueueData, EntityJob> OnGlobalProduceBegin;
        public static event Action<ComponentJobQueueData> OnGlobalDropsClaimed;

        /// <summary>
        /// A job joined the queue.
        /// </summary>
        public event Action<ComponentJobQueueData, EntityJob> OnProduceEnqueue;
        public event Action<ComponentJobQueueData, EntityJob> OnProduceBegin;
        /// <summary>
        /// Every second of the running job.
        /// </summary>
        public event Action<ComponentJobQueueData, EntityJob> OnProduceUpdate;
        public event Action<ComponentJobQueueData, EntityJob> OnProduceFinish;
        public event Action<ComponentJobQueueData, EntityDrop> OnDropClaimed;
        /// <summary>
        /// When a drop comes or the drops are claimed.
        /// </summary>
        public event Action<ComponentJobQueueData> OnDropUpdate;
        public event Action<ComponentJobQueueData> OnDropsClaimed;

        private readonly List<EntityJob> jobs = new List<EntityJob>();
        private readonly List<EntityDrop> drops = new List<EntityDrop>();
        private int boughtSlots;

        public bool GotJob()
        {
            return jobs.Count > 0;
        }

        public List<EntityJob> GetJobs()
        {
            return jobs;
        }

        /// <summary>
        /// The places for waiting jobs besides the running one.
        /// </summary>
        public int GetQueueSlots()
        {
            return Settings.queueSlotsBasic + boughtSlots;
        }

        /// <summary>
        /// The price in gems of the _slot-th bought queue slot (1 for the first), by the settings' SlotPrice.
        /// </summary>
        public int GetSlotPrice(int _slot)
        {
            return Settings.SlotPrice.EvaluateToInt(new Expression.Arg("i", _slot));
        }

        /// <summary>
        /// Buys the next queue slot up to queueSlotsMax and saves the player; short of gems, the bank opens.
        /// </summary>
        public bool BuySlot()
        {
            if (GetQueueSlots() >= Settings.queueSlotsMax) return false;
            if (!Entity.Player.Items.RemoveItem(ItemDatabase.instance.bankCurrencyId, GetSlotPrice(boughtSlots + 1), null, StatisticTag.PURCHASE))
            {
                Payment.ShowBank(ItemDatabase.instance.bankCurrencyId, StatisticTag.PURCHASE);
                return false;
            }
            boughtSlots++;
            Entity.Player.Save(true, false);
            return true;
        }

        public EntityJob GetCurrentJob()
        {
            return jobs.Count > 0 ? jobs[0] : null;
        }

        public bool GotDrop()
        {
            return drops.Count > 0;
        }

        public EntityDrop[] GetDrop()
        {
            return drops.ToArray();
        }

        /// <summary>
        /// Queues the recipe (its ingredients are the caller's business); null when the queue is full.
        /// </summary>
        public EntityJob AddJob(ItemCraftData _recipe)
        {
            if (jobs.Count > GetQueueSlots()) return null;
            EntityJob job = new EntityJob(_recipe);
            jobs.Add(job);
            OnProduceEnqueue.Execute(this, job);
            Run();
            return job;
        }

        /// <summary>
        /// Queues the entity's recipe of the item, or without one a job of one such item.
        /// </summary>
        public EntityJob AddJob(ItemData _item)
        {
            return AddJob(Settings.GetRecipe(_item) ?? new ItemCraftData(new Item(_item, 1)));
        }

        /// <summary>
        /// Finishes the first job at once: its product becomes a drop and the next job begins.
        /// </summary>
        public void DoCurrentJob()
        {
            EntityJob job = jobs[0];
            jobs.RemoveAt(0);
            drops.Add(new EntityDrop(job));
            OnProduceFinish.Execute(this, job);
            OnDropUpdate.Execute(this);
            // The next job begins when this one ended, also while the game was closed.
            Run(job.FinishTime > 0 ? Math.Min(job.FinishTime, Clocks.time) : Clocks.time);
        }

        /// <summary>
        /// Gives all drops to the entity's player; _save saves the player then. False when there is nothing to claim.
        /// </summary>
        public bool ClaimDropAll(bool _save = false, GameObject _object = null, DisplayType _display = DisplayType.Normal)
        {
            if (drops.Count == 0) return false;
            EntityDrop[] claimed = drops.ToArray();
            drops.Clear();
            Entity.Player.Items.AddItems(Array.ConvertAll(claimed, d => (Item)d), _object, StatisticTag.RECIPE, _save ? ProcessMethod.SignalAndSave : ProcessMethod.NoCheck, _display);
            foreach (EntityDrop drop in claimed) OnDropClaimed.Execute(this, drop);
            OnDropUpdate.Execute(this);
            OnDropsClaimed.Execute(this);
            OnGlobalDropsClaimed.Execute(this);
            Run();
            return true;
        }

        /// <summary>
        /// Puts the first job on the clock unless it runs already or the producer's drop is full, and ticks while it runs.
        /// </summary>
        private void Run()
        {
            Run(Clocks.time);
        }

        private void Run(int _begin)
        {
            EntityJob job = GetCurrentJob();
            if (job == null) return;
            if (job.FinishTime == 0)
            {
                EntityProducer producer = Entity as EntityProducer;
                if (producer != null && producer.DropIsFull()) return;
                job.FinishTime = _begin + job.Length;
                OnProduceBegin.Execute(this, job);
                OnGlobalProduceBegin.Execute(this, job);
            }
            Clocks.OnTick -= Tick;
            Clocks.OnTick += Tick;
        }

        private void Tick()
        {
            EntityJob job = GetCurrentJob();
            // The entity is gone (the scene was cleared) or nothing runs any more.
            if (Entity == null || job == null || job.FinishTime == 0)
            {
                Clocks.OnTick -= Tick;
            }
            else if (job.Timer > 0)
            {
                OnProduceUpdate.Execute(this, job);
            }
            else
            {
                DoCurrentJob();
            }
        }

        /// <summary>
        /// {"j": jobs as items with "l" length and "f" finish time, "d": drops as items, "s": bought queue slots}.
        /// </summary>
        public override JsonObject Serialize()
        {
            if (jobs.Count == 0 && drops.Count == 0 && boughtSlots == 0) return null;
            JsonArray savedJobs = new JsonArray();
            foreach (EntityJob job in jobs)
            {
                JsonObject json = ((Item)job).Serialize();
                json.Add("l", job.Length);
                json.Add("f", job.FinishTime);
                savedJobs.Add(json);
            }
            return new JsonObject { { "j", savedJobs }, { "d", new JsonArray(drops.ConvertAll(d => (object)((Item)d).Serialize())) }, { "s", boughtSlots } };
        }

        public override void Deserialize(JsonObject _data)
        {
            boughtSlots = JSONHelper.Get(_data, "s", 0);
            foreach (object item in JSONHelper.Get(_data, "j", new JsonArray()))
            {
                JsonObject json = (JsonObject)item;
                jobs.Add(new EntityJob(new ItemCraftData { Item = new Item(json), Time = JSONHelper.Get(json, "l", 0) }) { FinishTime = JSONHelper.Get(json, "f", 0) });
            }
            foreach (object item in JSONHelper.Get(_data, "d", new JsonArray()))
            {
                drops.Add(new EntityDrop(new Item((JsonObject)item)));
            }
            Run();
        }
    } // class ComponentJobQueueData
} // namespace Mimenia.SDK.Entities
