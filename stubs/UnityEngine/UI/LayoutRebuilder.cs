// Stand-in for UnityEngine.UI.LayoutRebuilder: finds the layout root of a RectTransform and runs Unity's four layout passes over its tree, at once or in the next canvas update.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class LayoutRebuilder : ICanvasElement
    {
        private RectTransform m_ToRebuild;
        private int m_CachedHashFromTransform;

        private LayoutRebuilder(RectTransform controller)
        {
            m_ToRebuild = controller;
            m_CachedHashFromTransform = controller.GetHashCode();
        }

        public Transform transform
        {
            get { return m_ToRebuild; }
        }

        public bool IsDestroyed()
        {
            return m_ToRebuild == null;
        }

        /// <summary>
        /// Sizes are computed bottom-up (children first), then controllers set them top-down;
        /// the horizontal axis goes first since heights may depend on widths.
        /// </summary>
        public void Rebuild(CanvasUpdate executing)
        {
            if (executing != CanvasUpdate.Layout)
            {
                return;
            }
            PerformLayoutCalculation(m_ToRebuild, e => ((ILayoutElement)e).CalculateLayoutInputHorizontal());
            PerformLayoutControl(m_ToRebuild, e => ((ILayoutController)e).SetLayoutHorizontal());
            PerformLayoutCalculation(m_ToRebuild, e => ((ILayoutElement)e).CalculateLayoutInputVertical());
            PerformLayoutControl(m_ToRebuild, e => ((ILayoutController)e).SetLayoutVertical());
        }

        private static List<Component> GetEnabled<T>(RectTransform rect)
        {
            List<Component> components = new List<Component>();
            foreach (Component component in rect.GetComponents<Component>())
            {
                if (!(component is T))
                {
                    continue;
                }
                if (component is Behaviour behaviour && !behaviour.isActiveAndEnabled)
                {
                    continue;
                }
                components.Add(component);
            }
            return components;
        }

        /// <summary>Self-controllers (fitters) first, then the other controllers, then the children.</summary>
        private static void PerformLayoutControl(RectTransform rect, Action<Component> action)
        {
            if (rect == null)
            {
                return;
            }
            List<Component> components = GetEnabled<ILayoutController>(rect);
            if (components.Count > 0)
            {
                foreach (Component component in components)
                {
                    if (component is ILayoutSelfController)
                    {
                        action(component);
                    }
                }
                foreach (Component component in components)
                {
                    if (!(component is ILayoutSelfController))
                    {
                        action(component);
                    }
                }
                for (int i = 0; i < rect.childCount; i++)
                {
                    PerformLayoutControl(rect.GetChild(i) as RectTransform, action);
                }
            }
        }

        /// <summary>Children first, then the elements on this object; only where an element or group is present.</summary>
        private static void PerformLayoutCalculation(RectTransform rect, Action<Component> action)
        {
            if (rect == null)
            {
                return;
            }
            List<Component> components = GetEnabled<ILayoutElement>(rect);
            if (components.Count > 0 || rect.GetComponent(typeof(ILayoutGroup)) != null)
            {
                for (int i = 0; i < rect.childCount; i++)
                {
                    PerformLayoutCalculation(rect.GetChild(i) as RectTransform, action);
                }
                foreach (Component component in components)
                {
                    action(component);
                }
            }
        }

        /// <summary>Queues the layout root above rect (the topmost enclosing layout group) for the next canvas update.</summary>
        public static void MarkLayoutForRebuild(RectTransform rect)
        {
            if (rect == null || rect.gameObject == null)
            {
                return;
            }
            RectTransform layoutRoot = rect;
            while (true)
            {
                RectTransform parent = layoutRoot.parent as RectTransform;
                if (!ValidLayoutGroup(parent))
                {
                    break;
                }
                layoutRoot = parent;
            }
            if (layoutRoot == rect && !ValidController(layoutRoot))
            {
                return;
            }
            MarkLayoutRootForRebuild(layoutRoot);
        }

        private static bool ValidLayoutGroup(RectTransform parent)
        {
            return parent != null && GetEnabled<ILayoutGroup>(parent).Count > 0;
        }

        private static bool ValidController(RectTransform layoutRoot)
        {
            return layoutRoot != null && GetEnabled<ILayoutController>(layoutRoot).Count > 0;
        }

        private static void MarkLayoutRootForRebuild(RectTransform controller)
        {
            if (controller == null)
            {
                return;
            }
            // A new rebuilder is made on every call, and it is simply dropped when an equal one is
            // already queued; Unity takes rebuilders from a pool and puts them back when
            // registration fails.
            CanvasUpdateRegistry.TryRegisterCanvasElementForLayoutRebuild(new LayoutRebuilder(controller));
        }

        /// <summary>
        /// Empty in this stub; Unity returns the rebuilder to its pool here once the layout pass is
        /// done.
        /// </summary>
        public void LayoutComplete()
        {
        }

        public void GraphicUpdateComplete()
        {
        }

        public override int GetHashCode()
        {
            return m_CachedHashFromTransform;
        }

        /// <summary>Two rebuilders of the same RectTransform are equal, so a root is queued once.</summary>
        public override bool Equals(object obj)
        {
            LayoutRebuilder other = obj as LayoutRebuilder;
            return other != null && other.m_ToRebuild == m_ToRebuild;
        }
    }
}
