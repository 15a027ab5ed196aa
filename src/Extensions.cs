using System;
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// Общие помощники: приведение значений, словари, массивы и отражение.
/// </summary>
public static class Extensions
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

	/// <summary>
	/// The value of a static field found with the given binding flags; default when there is no such field.
	/// </summary>
	public static T GetStaticFieldValue<T>(this Type _type, string _name, BindingFlags _flags)
	{
		FieldInfo field = _type.GetField(_name, _flags);
		return field != null ? Cast<T>(field.GetValue(null)) : default(T);
	}
}
