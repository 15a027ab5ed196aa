// Stand-in for UnityEngine.UIVertex: one vertex of a UI mesh (fields, as in Unity, so effects can edit them in place).
namespace UnityEngine
{
    public struct UIVertex
    {
        public Vector3 position;
        public Vector3 normal;
        public Vector4 tangent;
        public Color32 color;
        public Vector2 uv0;
        public Vector2 uv1;
        public Vector2 uv2;
        public Vector2 uv3;
    }
}
