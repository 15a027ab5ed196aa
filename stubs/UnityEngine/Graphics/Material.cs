// Stand-in for UnityEngine's Material and Shader: a material is named after its shader; shaders are named handles. Nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Shader : Object
    {
        private static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();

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
                s_Shaders[name] = s;
            }
            return s;
        }
    }

    public class Material : Object
    {
        private Material()
        {
        }

        public Material(Shader shader)
        {
            name = shader != null ? shader.name : "";
            EngineLoop.RegisterAsset(this);
        }

        /// <summary>A copy of the source material.</summary>
        public Material(Material source)
        {
            if (source == null) throw new ArgumentNullException(nameof(source));
            name = source.name;
            EngineLoop.RegisterAsset(this);
        }
    }
}
