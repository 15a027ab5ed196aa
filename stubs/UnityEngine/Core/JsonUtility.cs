// Stand-in for UnityEngine.JsonUtility: reads JSON into an object's public and [SerializeField] fields, as Unity's serialiser sees them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Parses JSON with System.Text.Json and copies each matching property into the fields that
    /// Fields picks, base class first, skipping readonly and [NonSerialized] fields. It recurses
    /// into nested objects, arrays and lists. A value of the wrong JSON kind, or any
    /// UnityEngine.Object field, keeps the field's current value.
    /// </summary>
    public static class JsonUtility
    {
        private static IEnumerable<FieldInfo> Fields(Type type)
        {
            var chain = new List<Type>();
            for (Type t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(ValueType); t = t.BaseType) chain.Insert(0, t);
            foreach (Type t in chain)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.IsInitOnly) continue;
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
                    if (Cloner.IsSerializable(f.FieldType)) yield return f;
                }
            }
        }

        public static T FromJson<T>(string json)
        {
            return (T)FromJson(json, typeof(T));
        }

        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return type.IsValueType ? Activator.CreateInstance(type) : null;
            if (typeof(Object).IsAssignableFrom(type)) throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
            object obj = Cloner.CreateInstance(type);
            FromJsonOverwrite(json, obj, true);
            return obj;
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            FromJsonOverwrite(json, objectToOverwrite, false);
        }

        private static void FromJsonOverwrite(string json, object obj, bool fresh)
        {
            using (JsonDocument doc = JsonDocument.Parse(json))
            {
                if (doc.RootElement.ValueKind != JsonValueKind.Object) throw new ArgumentException("JSON must represent an object type.");
                ReadInto(doc.RootElement, obj);
            }
        }

        private static void ReadInto(JsonElement e, object obj)
        {
            foreach (FieldInfo f in Fields(obj.GetType()))
            {
                JsonElement value;
                if (!e.TryGetProperty(f.Name, out value)) continue;
                object current = f.GetValue(obj);
                f.SetValue(obj, ReadValue(value, f.FieldType, current));
            }
            (obj as ISerializationCallbackReceiver)?.OnAfterDeserialize();
        }

        private static object ReadValue(JsonElement e, Type type, object current)
        {
            if (typeof(Object).IsAssignableFrom(type)) return current;
            if (type == typeof(string)) return e.ValueKind == JsonValueKind.String ? e.GetString() : current;
            if (type.IsEnum) return e.ValueKind == JsonValueKind.Number ? Enum.ToObject(type, e.GetInt64()) : current;
            if (type == typeof(bool)) return e.ValueKind == JsonValueKind.True ? true : e.ValueKind == JsonValueKind.False ? false : current;
            if (type.IsPrimitive)
            {
                if (e.ValueKind != JsonValueKind.Number) return current;
                if (type == typeof(float)) return (float)e.GetDouble();
                if (type == typeof(double)) return e.GetDouble();
                if (type == typeof(ulong)) return e.GetUInt64();
                if (type == typeof(char)) return (char)e.GetInt32();
                return Convert.ChangeType(e.GetDouble(), type);
            }
            if (type.IsArray || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)))
            {
                if (e.ValueKind != JsonValueKind.Array) return current;
                Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                var items = e.EnumerateArray().Select(x => ReadValue(x, element, element.IsValueType ? Activator.CreateInstance(element) : null)).ToList();
                if (type.IsArray)
                {
                    Array a = Array.CreateInstance(element, items.Count);
                    for (int i = 0; i < items.Count; i++) a.SetValue(items[i], i);
                    return a;
                }
                IList list = (IList)Activator.CreateInstance(type);
                foreach (object item in items) list.Add(item);
                return list;
            }
            if (e.ValueKind != JsonValueKind.Object) return current;
            object target = current ?? Cloner.CreateInstance(type);
            ReadInto(e, target);
            return target;
        }
    }
}
