// Stand-in for UnityEngine.Rendering's SortingGroup and shadow settings: a sorting group holds its sorting layer and order. Nothing is drawn.
namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off = 0, On = 1, TwoSided = 2, ShadowsOnly = 3 }

    public sealed class SortingGroup : Behaviour
    {
        [SerializeField] private int m_SortingLayerID;
        [SerializeField] private int m_SortingOrder;
        [SerializeField] private bool m_SortAtRoot;

        public int sortingLayerID
        {
            get { return m_SortingLayerID; }
            set { m_SortingLayerID = value; }
        }

        public string sortingLayerName
        {
            get { return SortingLayer.IDToName(m_SortingLayerID); }
            set { m_SortingLayerID = SortingLayer.NameToID(value); }
        }

        public int sortingOrder
        {
            get { return m_SortingOrder; }
            set { m_SortingOrder = value; }
        }

        public bool sortAtRoot
        {
            get { return m_SortAtRoot; }
            set { m_SortAtRoot = value; }
        }
    }
}
