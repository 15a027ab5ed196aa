// Stand-in for UnityEngine's Material and Shader: a material keeps its shader and its property values in dictionaries (SetFloat/GetFloat, SetColor/GetColor, ...); shaders are named handles. Nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Shader : Object
    {
        private static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();
        private static readonly Dictionary<string, int> s_PropertyIds = new Dictionary<string, int>();
        private static readonly List<string> s_PropertyNames = new List<string>();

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

        /// <summary>A stable id per property name for the whole run, as Unity's.</summary>
        public static int PropertyToID(string name)
        {
            if (name == null) throw new ArgumentNullException(nameof(name));
            int id;
            if (!s_PropertyIds.TryGetValue(name, out id))
            {
                id = s_PropertyNames.Count;
                s_PropertyNames.Add(name);
                s_PropertyIds[name] = id;
            }
            return id;
        }

        internal static string IDToName(int id)
        {
            return id >= 0 && id < s_PropertyNames.Count ? s_PropertyNames[id] : null;
        }

        public int renderQueue
        {
            get { return m_RenderQueue; }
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

        public Shader shader
        {
            get { return m_Shader; }
            set { m_Shader = value; }
        }

        public int renderQueue
        {
            get { return m_CustomRenderQueue >= 0 ? m_CustomRenderQueue : (m_Shader != null ? m_Shader.renderQueue : 2000); }
            set { m_CustomRenderQueue = value; }
        }

        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        public Texture mainTexture
        {
            get { return GetTexture("_MainTex"); }
            set { SetTexture("_MainTex", value); }
        }

        private static string Name(int nameID)
        {
            return Shader.IDToName(nameID) ?? ("#" + nameID);
        }

        /// <summary>True when the material holds a value of that name.</summary>
        public bool HasProperty(string name)
        {
            return name != null && (m_Floats.ContainsKey(name) || m_Vectors.ContainsKey(name) || m_Colors.ContainsKey(name) || m_Textures.ContainsKey(name));
        }

        public bool HasProperty(int nameID)
        {
            return HasProperty(Name(nameID));
        }

        // Floats and ints
        public void SetFloat(string name, float value)
        {
            m_Floats[name] = value;
        }

        public void SetFloat(int nameID, float value)
        {
            SetFloat(Name(nameID), value);
        }

        public float GetFloat(string name)
        {
            float v;
            return m_Floats.TryGetValue(name, out v) ? v : 0f;
        }

        public float GetFloat(int nameID)
        {
            return GetFloat(Name(nameID));
        }

        public void SetInt(string name, int value)
        {
            SetFloat(name, value);
        }

        public void SetInt(int nameID, int value)
        {
            SetFloat(nameID, value);
        }

        public int GetInt(string name)
        {
            return (int)GetFloat(name);
        }

        public int GetInt(int nameID)
        {
            return (int)GetFloat(nameID);
        }

        // Colors and vectors
        public void SetColor(string name, Color value)
        {
            m_Colors[name] = value;
        }

        public void SetColor(int nameID, Color value)
        {
            SetColor(Name(nameID), value);
        }

        public Color GetColor(string name)
        {
            Color c;
            if (m_Colors.TryGetValue(name, out c)) return c;
            Vector4 v;
            return m_Vectors.TryGetValue(name, out v) ? (Color)v : new Color(0f, 0f, 0f, 0f);
        }

        public Color GetColor(int nameID)
        {
            return GetColor(Name(nameID));
        }

        public void SetVector(string name, Vector4 value)
        {
            m_Vectors[name] = value;
        }

        public void SetVector(int nameID, Vector4 value)
        {
            SetVector(Name(nameID), value);
        }

        public Vector4 GetVector(string name)
        {
            Vector4 v;
            if (m_Vectors.TryGetValue(name, out v)) return v;
            Color c;
            return m_Colors.TryGetValue(name, out c) ? (Vector4)c : Vector4.zero;
        }

        public Vector4 GetVector(int nameID)
        {
            return GetVector(Name(nameID));
        }

        // Textures
        public void SetTexture(string name, Texture value)
        {
            m_Textures[name] = value;
        }

        public void SetTexture(int nameID, Texture value)
        {
            SetTexture(Name(nameID), value);
        }

        public Texture GetTexture(string name)
        {
            Texture t;
            return m_Textures.TryGetValue(name, out t) ? t : null;
        }

        public Texture GetTexture(int nameID)
        {
            return GetTexture(Name(nameID));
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
