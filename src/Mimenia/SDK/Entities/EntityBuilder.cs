using System;
using Mimenia.SDK.Tools;
using UnityEngine;

namespace Mimenia.SDK.Entities
{
    /// <summary>
    /// Стройка: работает над сущностью, которую строит. Стоит на карте с данными этой сущности и через BuildTime
    /// секунд заменяется готовой сущностью.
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
        public EntityData Entity { get; set; }

        /// <summary>
        /// Saved state that the finished entity gets (a packed entity keeps its own).
        /// </summary>
        public JsonObject JSONData { get; set; }

        private int buildEnd;

        /// <summary>
        /// Places a construction of _data; _confirm when the player confirmed the placement.
        /// </summary>
        public static EntityBuilder CreateStatic(EntityData _data, Vector3 _position, bool _confirm)
        {
            var builder = (EntityBuilder)Create(_data, _position, null, null, null, typeof(EntityBuilder));
            builder.Entity = _data;
            builder.buildEnd = Clocks.time + _data.BuildTime;
            Clocks.OnTick += builder.OnTick;
            if (_confirm) OnGlobalConfirm.Execute(builder, true);
            return builder;
        }

        private void OnTick()
        {
            if (Clocks.time >= buildEnd) BuildTimerComplete();
        }

        /// <summary>
        /// Ends the construction: the builder gives way to the finished entity.
        /// </summary>
        public void BuildTimerComplete()
        {
            Clocks.OnTick -= OnTick;
            Vector3 position = ViewObjectWorldPosition;
            Destroy(false, true);
            Built(Create(Entity, position, JSONData));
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
