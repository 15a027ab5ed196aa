using System;
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// Общие помощники: приведение значений, словари, массивы и отражение.
/// </summary>
public static partial class Extensions
{
	/// <summary>
	/// Converts a value to T: as it is when it already is a T, else through Convert (so a long read
	/// from JSON becomes an int or an enum); _default when it is null or doesn't convert.
	/// </summary>
	public static T Cast<T>(this object _obj, T _default = default(T))
	{
		if (_obj is T)
		{
			return (T)_obj;
		}
		if (_obj == null)
		{
			return _default;
		}
		try
		{
			Type type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
			if (type.IsEnum)
			{
				return (T)Enum.ToObject(type, Convert.ToInt64(_obj));
			}
			if (_obj is IConvertible && typeof(IConvertible).IsAssignableFrom(type))
			{
				return (T)Convert.ChangeType(_obj, type, System.Globalization.CultureInfo.InvariantCulture);
			}
		}
		catch (Exception)
		{
		}
		return _default;
	}

	/// <summary>
	/// Like Cast, but never null: a fresh T stands in for a value that is missing or doesn't convert.
	/// </summary>
	public static T CastNew<T>(object _obj) where T : new()
	{
		T result = Cast(_obj, default(T));
		return result != null ? result : new T();
	}

	/// <summary>
	/// Sets the value of the key, adding the key when it is missing.
	/// </summary>
	public static void Replace<TKey, TValue>(this IDictionary<TKey, TValue> _dictionary, TKey _key, TValue _value)
	{
		_dictionary[_key] = _value;
	}

	public static TValue GetOrDefault<TKey, TValue>(this IDictionary<TKey, TValue> _dictionary, TKey _key, TValue _default = default(TValue))
	{
		TValue value;
		return _key != null && _dictionary.TryGetValue(_key, out value) ? value : _default;
	}

	/// <summary>
	/// Adds the key only when it is missing; an existing value stays.
	/// </summary>
	public static bool AddOnce<TKey, TValue>(this IDictionary<TKey, TValue> _dictionary, TKey _key, TValue _value)
	{
		if (_dictionary.ContainsKey(_key))
		{
			return false;
		}
		_dictionary.Add(_key, _value);
		return true;
	}

	public static bool IsInRange<T>(this IList<T> _list, int _index)
	{
		return _list != null && _index >= 0 && _index < _list.Count;
	}

	public static int IndexOf<T>(this T[] _array, T _value)
	{
		return Array.IndexOf(_array, _value);
	}

	public static void Execute(this Action _action)
	{
		if (_action != null) _action();
	}

	public static void Execute<T>(this Action<T> _action, T _arg)
	{
		if (_action != null) _action(_arg);
	}

	public static void Execute<T1, T2>(this Action<T1, T2> _action, T1 _arg1, T2 _arg2)
	{
		if (_action != null) _action(_arg1, _arg2);
	}

	private static readonly Dictionary<Icons, UnityEngine.Sprite> icons = new Dictionary<Icons, UnityEngine.Sprite>();

	/// <summary>
	/// The sprite of a game icon; the art is missing here, so each icon is a blank placeholder with the icon's name.
	/// </summary>
	public static UnityEngine.Sprite GetSprite(this Icons _icon)
	{
		UnityEngine.Sprite sprite;
		if (!icons.TryGetValue(_icon, out sprite) || sprite == null)
		{
			sprite = UnityEngine.Sprite.Create(new UnityEngine.Texture2D(1, 1), new UnityEngine.Rect(0f, 0f, 1f, 1f), new UnityEngine.Vector2(0.5f, 0.5f));
			sprite.name = _icon.ToString();
			icons[_icon] = sprite;
		}
		return sprite;
	}

	/// <summary>
	/// The value of a static field found with the given binding flags; default when there is no such field.
	/// </summary>
	public static T GetStaticFieldValue<T>(this Type _type, string _name, BindingFlags _flags)
	{
		FieldInfo field = _type.GetField(_name, _flags);
		return field != null ? Cast<T>(field.GetValue(null)) : default(T);
	}
}
