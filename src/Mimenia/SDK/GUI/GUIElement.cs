using System.Collections.Generic;
using UnityEngine;

namespace Mimenia.SDK.GUI
{
    /// <summary>
    /// Часть интерфейса одного рода T: каждый элемент записывается при пробуждении, и элементы
    /// находят друг друга по типу через GetElement.
    /// </summary>
    public abstract class GUIElement<T> : MonoBehaviour where T : GUIElement<T>
    {
        private static readonly List<T> elements = new List<T>();

        /// <summary>
        /// The last woken element of the type itself (not of a type derived from it), skipping destroyed ones; null when there is none.
        /// </summary>
        public static TElement GetElement<TElement>() where TElement : T
        {
            return (TElement)elements.FindLast(_element => _element != null && _element.GetType() == typeof(TElement));
        }

        protected virtual void Awake()
        {
            elements.RemoveAll(_element => _element == null);
            elements.Add((T)this);
        }
    }
}
