using System.Collections.Generic;
using Mimenia.SDK.Entities;
using UnityEngine;

namespace Mimenia.SDK.Fences
{
    /// <summary>
    /// Заборы вокруг декораций: какой вид забора стоит у какой сущности.
    /// </summary>
    public class HouseFenceBuilder : MonoBehaviour
    {
        public static HouseFenceBuilder Instance { get; private set; }

        /// <summary>
        /// Fence kinds by the id of the entity they surround.
        /// </summary>
        private readonly Dictionary<int, int> fences = new Dictionary<int, int>();

        private void Awake()
        {
            Instance = this;
        }

        /// <summary>
        /// Puts a fence of _fence around _entity; the build events count it.
        /// </summary>
        public void Build(EntityBase _entity, EntityData _fence)
        {
            fences[_entity.ID] = _fence.id;
            EntityBuilder.Built(_entity);
        }

        public bool FenceExists(int _entityId, int _fenceId)
        {
            int fence;
            return fences.TryGetValue(_entityId, out fence) && fence == _fenceId;
        }
    } // class HouseFenceBuilder
} // namespace Mimenia.SDK.Fences
