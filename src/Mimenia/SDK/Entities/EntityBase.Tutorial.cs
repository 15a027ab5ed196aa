using System;
using UnityEngine;

namespace Mimenia.SDK.Entities
{
    public partial class EntityBase
    {
        /// <summary>The entity's view object; null while it has none.</summary>
        public GameObject ViewObject
        {
            get { return ViewGameObject; }
        }

        /// <summary>The node over the view that holds the entity's bubbles.</summary>
        public Transform BubbleNode
        {
            get { return Bubbles.GetBubbleNode(ViewObjectTransform); }
        }

        /// <summary>The entity's component data of the type; null when it has none.</summary>
        public iComponentData GetData(Type _type)
        {
            foreach (iComponentData item in data)
            {
                if (_type.IsInstanceOfType(item)) return item;
            }
            return null;
        }
    }
}
