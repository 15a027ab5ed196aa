// Stand-in for the engine's object cloning (Object.Instantiate): copies a hierarchy's serialised fields, and points references inside the original at the clone's own objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        private static readonly Assembly s_Engine = typeof(Object).Assembly;

        internal static Object Clone(Object original, Transform parent, bool worldStays, Vector3? pos, Quaternion? rot)
        {
            if ((object)original == null || original.m_Destroyed)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                Object copy = (Object)CreateInstance(original.GetType());
                map[original] = copy;
                CopyFields(original, copy, map, 0);
                copy.name = original.name + "(Clone)";
                if (copy is ScriptableObject so) ScriptableObject.Init(so);
                else EngineLoop.RegisterAsset(copy);
                return copy;
            }
            var pairs = new List<(Component, Component)>();
            GameObject clone = CloneHierarchy(source, map, pairs);
            clone.name = source.name + "(Clone)";
            foreach (var pair in pairs) CopyFields(pair.Item1, pair.Item2, map, 0);
            Transform t = clone.transform;
            if (parent != null)
            {
                t.SetParentRaw(parent);
                if (worldStays && !pos.HasValue)
                {
                    t.position = source.transform.position;
                    t.rotation = source.transform.rotation;
                }
            }
            if (pos.HasValue) t.position = pos.Value;
            if (rot.HasValue) t.rotation = rot.Value;
            if (clone.activeInHierarchy) EngineLoop.Activate(clone);
            return (Object)map[original];
        }

        private static GameObject CloneHierarchy(GameObject source, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            GameObject go = new GameObject(true);
            map[source] = go;
            go.name = source.name;
            go.tag = source.tag;
            go.layer = source.layer;
            go.m_ActiveSelf = source.m_ActiveSelf;
            foreach (Component c in source.m_Components)
            {
                if (!c.IsAlive) continue;
                Component copy = (Component)CreateInstance(c.GetType());
                copy.Attach(go);
                go.m_Components.Add(copy);
                map[c] = copy;
                pairs.Add((c, copy));
                if (c is Behaviour b) ((Behaviour)copy).EnabledRaw = b.EnabledRaw;
            }
            EngineLoop.Register(go);
            foreach (Transform child in source.transform.m_Children)
            {
                GameObject childCopy = CloneHierarchy(child.gameObject, map, pairs);
                childCopy.transform.SetParentRaw(go.transform);
            }
            return go;
        }

        internal static object CreateInstance(Type type)
        {
            if (type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
            {
                return Activator.CreateInstance(type, true);
            }
            return RuntimeHelpers.GetUninitializedObject(type);
        }

        // Unity serialises public and [SerializeField] fields of serialisable types; the engine's own fields are all kept unless [NonSerialized].
        internal static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(object) && t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if (t.Assembly == s_Engine)
                    {
                        yield return f;
                        continue;
                    }
                    if (f.IsInitOnly) continue;
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true) && !f.IsDefined(typeof(SerializeReference), true)) continue;
                    if (IsSerializable(f.FieldType)) yield return f;
                }
            }
        }

        internal static bool IsSerializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            // An array or List<> whose elements are themselves arrays or lists passes this check,
            // though Unity's serialiser does not store such nested collections directly.
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializable(t.GetGenericArguments()[0]);
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsAbstract || t.IsInterface) return false;
            return t.IsSerializable && !t.IsGenericTypeDefinition && !(typeof(IDictionary).IsAssignableFrom(t) && t.Assembly != s_Engine);
        }

        internal static void CopyFields(object src, object dst, Dictionary<object, object> map, int depth)
        {
            (src as ISerializationCallbackReceiver)?.OnBeforeSerialize();
            foreach (FieldInfo f in SerializedFields(src.GetType()))
            {
                f.SetValue(dst, CopyValue(f.GetValue(src), map, depth));
            }
            (dst as ISerializationCallbackReceiver)?.OnAfterDeserialize();
        }

        private static object CopyValue(object v, Dictionary<object, object> map, int depth)
        {
            if (v == null) return null;
            if (v is Object uo) return map.TryGetValue(uo, out object mapped) ? mapped : uo;
            Type t = v.GetType();
            // A struct comes back as one boxed copy, so an Object reference inside it that points
            // into the original hierarchy still points at the original. Unity's Instantiate would
            // point such a reference at the clone.
            if (t.IsPrimitive || t.IsEnum || v is string || t.IsValueType) return v;
            if (v is Delegate || depth > 10) return null;
            if (v is Array a)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
                return copy;
            }
            if (v is IDictionary d)
            {
                IDictionary copy = (IDictionary)Activator.CreateInstance(t);
                foreach (DictionaryEntry e in d) copy[e.Key] = CopyValue(e.Value, map, depth + 1);
                return copy;
            }
            if (v is IList list && t.IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(t);
                foreach (object item in list)
                {
                    if (!(item is Delegate)) copy.Add(CopyValue(item, map, depth + 1));
                }
                return copy;
            }
            if (!t.IsSerializable) return v;
            object obj = CreateInstance(t);
            CopyFields(v, obj, map, depth + 1);
            return obj;
        }
    }
}
