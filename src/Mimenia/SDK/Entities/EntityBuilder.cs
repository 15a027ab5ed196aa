using System;
using Mimenia.SDK.Items;
using Mimenia.SDK.Plugins;
using Mimenia.SDK.Tools;
using UnityEngine;

namespace Mimenia.SDK.Entities
{
    /// <summary>
    /// Стройка: работает над сущностью, которую строит. Стоит на карте с данными этой сущности; постройка — её работа
    /// (ComponentJobQueueData) длиной BuildTime секунд, по окончании которой стройка заменяется готовой сущностью.
    /// </summary>
    public class EntityBuilder : EntityProducer
    {
        /// <summary>
        /// A construction was placed and confirmed.
        /// </summary>
        public static event Action<EntityBuilder, bool> OnGlobalConfirm;

        /// <summary>
        /// A construction finished: the new entity, true when built.
        /// </summary>
        public static event Action<EntityBase, bool> OnGlobalBuilt;

        /// <summary>
        /// What is being built.
        /// </summary>
        public EntityData Entity
        {
            get { return EntityData; }
        }

        private JsonObject jsonData;
        private EntityBase built;

        /// <summary>
        /// Saved state that the finished entity gets (a packed entity keeps its own); given after the construction
        /// ended, it goes to the entity that was built.
        /// </summary>
        public JsonObject JSONData
        {
            get { return jsonData; }
            set
            {
                jsonData = value;
                if (built != null) built.Deserialize(value);
            }
        }

        /// <summary>
        /// The construction is the builder's job, also where the finished entity has no job queue; it is saved
        /// in the BUILD state.
        /// </summary>
        protected override void Init()
        {
            if (GetData<ComponentJobQueueData>() == null) data.Add(ScriptableObject.CreateInstance<ComponentJobQueue>().CreateData(this));
            StateChange(EntityState.BUILD);
            base.Init();
            jobs.OnProduceFinish += OnBuildFinish;
        }

        /// <summary>
        /// Places a construction of _data; _confirm when the player confirmed the placement.
        /// </summary>
        public static EntityBuilder CreateStatic(EntityData _data, Vector3 _position, bool _confirm)
        {
            var builder = (EntityBuilder)Create(_data, _position, null, null, null, typeof(EntityBuilder));
            builder.jobs.AddJob(new ItemCraftData((Item)null) { Time = _data.BuildTime() });
            if (_confirm) OnGlobalConfirm.Execute(builder, true);
            return builder;
        }

        /// <summary>
        /// Ends the construction at once: its job is done.
        /// </summary>
        public void BuildTimerComplete()
        {
            if (jobs.GotJob()) jobs.DoCurrentJob();
        }

        /// <summary>
        /// The construction's job is done: the build reward is paid and the builder gives way to the finished entity.
        /// </summary>
        private void OnBuildFinish(ComponentJobQueueData _jobs, EntityJob _job)
        {
            Player.Items.AddItems(Entity.GetBuildReward(Player), ViewGameObject, StatisticTag.Reward);
            Vector3 position = ViewObjectWorldPosition;
            Destroy(false, true);
            built = Create(Entity, position, JSONData);
            Built(built);
        }

        /// <summary>
        /// Tells the listeners that _entity was built.
        /// </summary>
        public static void Built(EntityBase _entity)
        {
            OnGlobalBuilt.Execute(_entity, true);
        }
    } // class EntityBuilder
} // namespace Mimenia.SDK.Entities
