// Stand-in for UnityEngine.Rendering's SortingGroup and shadow settings: a sorting group holds its sorting layer and order. Nothing is drawn.
namespace UnityEngine.Rendering
{

    public sealed class SortingGroup : Behaviour
    {
        [SerializeField] private int m_SortingOrder;

        public int sortingOrder
        {
            get { return m_SortingOrder; }
            set { m_SortingOrder = value; }
        }
    }
}
