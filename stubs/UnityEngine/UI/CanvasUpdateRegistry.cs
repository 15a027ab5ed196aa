// Stand-in for UnityEngine.UI.CanvasUpdateRegistry: queues layout and graphic rebuilds and runs them when the canvases would render (Canvas.willRenderCanvases).
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public enum CanvasUpdate
    {
        Prelayout = 0,
        Layout = 1,
        PostLayout = 2,
        PreRender = 3,
        LatePreRender = 4,
        MaxUpdateValue = 5
    }

    public interface ICanvasElement
    {
        void Rebuild(CanvasUpdate executing);

        Transform transform { get; }

        void LayoutComplete();

        void GraphicUpdateComplete();

        bool IsDestroyed();
    }

    public class CanvasUpdateRegistry
    {
        private static CanvasUpdateRegistry s_Instance;

        private bool m_PerformingLayoutUpdate;
        private bool m_PerformingGraphicUpdate;
        private readonly List<ICanvasElement> m_LayoutRebuildQueue = new List<ICanvasElement>();
        private readonly List<ICanvasElement> m_GraphicRebuildQueue = new List<ICanvasElement>();

        protected CanvasUpdateRegistry()
        {
            Canvas.willRenderCanvases += PerformUpdate;
        }

        public static CanvasUpdateRegistry instance
        {
            get
            {
                if (s_Instance == null)
                {
                    s_Instance = new CanvasUpdateRegistry();
                }
                return s_Instance;
            }
        }

        private static bool IsAlive(ICanvasElement element)
        {
            return element != null && !element.IsDestroyed();
        }

        /// <summary>
        /// Layout first: every queued layout root, parents before children, through the three
        /// layout steps. Then the queued graphics rebuild their meshes and materials.
        /// </summary>
        private void PerformUpdate()
        {
            m_LayoutRebuildQueue.RemoveAll(e => !IsAlive(e));
            m_PerformingLayoutUpdate = true;
            m_LayoutRebuildQueue.Sort((a, b) => ParentCount(a.transform).CompareTo(ParentCount(b.transform)));
            for (int i = 0; i <= (int)CanvasUpdate.PostLayout; i++)
            {
                for (int j = 0; j < m_LayoutRebuildQueue.Count; j++)
                {
                    ICanvasElement element = m_LayoutRebuildQueue[j];
                    if (IsAlive(element))
                    {
                        RunRebuild(element, (CanvasUpdate)i);
                    }
                }
            }
            ICanvasElement[] laidOut = m_LayoutRebuildQueue.ToArray();
            m_LayoutRebuildQueue.Clear();
            foreach (ICanvasElement element in laidOut)
            {
                element.LayoutComplete();
            }
            m_PerformingLayoutUpdate = false;

            // Unity runs its clipping pass (ClipperRegistry.instance.Cull) between the layout loop
            // and the graphic loop; this stub goes straight from layout to graphic rebuilds, so
            // RectMask2D and other clippers are not updated here.
            m_GraphicRebuildQueue.RemoveAll(e => !IsAlive(e));
            m_PerformingGraphicUpdate = true;
            for (int i = (int)CanvasUpdate.PreRender; i < (int)CanvasUpdate.MaxUpdateValue; i++)
            {
                for (int j = 0; j < m_GraphicRebuildQueue.Count; j++)
                {
                    ICanvasElement element = m_GraphicRebuildQueue[j];
                    if (IsAlive(element))
                    {
                        RunRebuild(element, (CanvasUpdate)i);
                    }
                }
            }
            ICanvasElement[] rebuilt = m_GraphicRebuildQueue.ToArray();
            m_GraphicRebuildQueue.Clear();
            foreach (ICanvasElement element in rebuilt)
            {
                element.GraphicUpdateComplete();
            }
            m_PerformingGraphicUpdate = false;
        }

        private static void RunRebuild(ICanvasElement element, CanvasUpdate update)
        {
            try
            {
                element.Rebuild(update);
            }
            catch (Exception e)
            {
                Debug.LogException(e, element as Object);
            }
        }

        private static int ParentCount(Transform child)
        {
            if (child == null)
            {
                return 0;
            }
            int count = 0;
            for (Transform parent = child.parent; parent != null; parent = parent.parent)
            {
                count++;
            }
            return count;
        }

        public static bool TryRegisterCanvasElementForLayoutRebuild(ICanvasElement element)
        {
            return instance.InternalRegisterCanvasElementForLayoutRebuild(element);
        }

        private bool InternalRegisterCanvasElementForLayoutRebuild(ICanvasElement element)
        {
            if (m_LayoutRebuildQueue.Contains(element))
            {
                return false;
            }
            m_LayoutRebuildQueue.Add(element);
            return true;
        }

        public static void RegisterCanvasElementForGraphicRebuild(ICanvasElement element)
        {
            instance.InternalRegisterCanvasElementForGraphicRebuild(element);
        }

        private bool InternalRegisterCanvasElementForGraphicRebuild(ICanvasElement element)
        {
            if (m_PerformingGraphicUpdate)
            {
                Debug.LogError(string.Format("Trying to add {0} for graphic rebuild while we are already inside a graphic rebuild loop. This is not supported.", element));
                return false;
            }
            if (m_GraphicRebuildQueue.Contains(element))
            {
                return false;
            }
            m_GraphicRebuildQueue.Add(element);
            return true;
        }

        public static void UnRegisterCanvasElementForRebuild(ICanvasElement element)
        {
            // Unity logs an error when an element is unregistered while a rebuild loop is running;
            // this stub returns silently and leaves both queues as they are.
            if (instance.m_PerformingLayoutUpdate || instance.m_PerformingGraphicUpdate)
            {
                return;
            }
            instance.m_LayoutRebuildQueue.Remove(element);
            instance.m_GraphicRebuildQueue.Remove(element);
        }

        public static bool IsRebuildingLayout()
        {
            return instance.m_PerformingLayoutUpdate;
        }
    }
}
