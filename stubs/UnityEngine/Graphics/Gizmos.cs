// Stand-in for UnityEngine.Gizmos: editor drawing; the calls are accepted and nothing is drawn.
namespace UnityEngine
{
    public static class Gizmos
    {

        public static void DrawWireCube(Vector3 center, Vector3 size)
        {
        }
    }
}
