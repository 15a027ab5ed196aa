// Stand-in for UnityEngine's Material and Shader: a material keeps its shader and its property values in dictionaries (SetFloat/GetFloat, SetColor/GetColor, ...); shaders are named handles. Nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Shader : Object
    {
        private static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();

        [SerializeField] private int m_RenderQueue = 2000;

        private Shader()
        {
        }

        /// <summary>The shader of that name; the stand-in has no shader files, so each name is one shader, made on first use.</summary>
        public static Shader Find(string name)
        {
            if (name == null) return null;
            Shader s;
            if (!s_Shaders.TryGetValue(name, out s) || !s)
            {
                s = new Shader();
                s.name = name;
                // Unity's built-in sprite, UI and particle shaders draw in the transparent queue.
                if (name.StartsWith("Sprites/") || name.StartsWith("UI/") || name.StartsWith("Particles/") || name.Contains("Transparent"))
                {
                    s.m_RenderQueue = 3000;
                }
                s_Shaders[name] = s;
            }
            return s;
        }
    }

    public class Material : Object
    {
        [SerializeField] private Shader m_Shader;
        [SerializeField] private int m_CustomRenderQueue = -1;
        [SerializeField] private Dictionary<string, float> m_Floats = new Dictionary<string, float>();
        [SerializeField] private Dictionary<string, Vector4> m_Vectors = new Dictionary<string, Vector4>();
        [SerializeField] private Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();
        [SerializeField] private Dictionary<string, Texture> m_Textures = new Dictionary<string, Texture>();

        private Material()
        {
        }

        public Material(Shader shader)
        {
            m_Shader = shader;
            name = shader != null ? shader.name : "";
            m_Colors["_Color"] = Color.white;
            EngineLoop.RegisterAsset(this);
        }

        /// <summary>A copy of the source material: the same shader and property values.</summary>
        public Material(Material source)
        {
            if (source == null) throw new ArgumentNullException(nameof(source));
            m_Shader = source.m_Shader;
            name = source.name;
            CopyPropertiesFromMaterial(source);
            m_CustomRenderQueue = source.m_CustomRenderQueue;
            EngineLoop.RegisterAsset(this);
        }

        /// <summary>Copies every property value of the source (the shader stays).</summary>
        public void CopyPropertiesFromMaterial(Material mat)
        {
            if (mat == null) throw new ArgumentNullException(nameof(mat));
            m_Floats = new Dictionary<string, float>(mat.m_Floats);
            m_Vectors = new Dictionary<string, Vector4>(mat.m_Vectors);
            m_Colors = new Dictionary<string, Color>(mat.m_Colors);
            m_Textures = new Dictionary<string, Texture>(mat.m_Textures);
        }
    }
}
