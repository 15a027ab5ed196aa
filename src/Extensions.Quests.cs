using System.Collections.Generic;
using Mimenia.SDK;

public static partial class Extensions
{
	/// <summary>
	/// The element at _index, or _default when the index is out of range.
	/// </summary>
	public static T Get<T>(this IList<T> _list, int _index, T _default)
	{
		return _list.IsInRange(_index) ? _list[_index] : _default;
	}

	public static bool Contains<T>(this T[] _array, T _value)
	{
		return System.Array.IndexOf(_array, _value) >= 0;
	}

	/// <summary>
	/// Each element's own JSON, in order.
	/// </summary>
	public static JsonArray Serialize<T>(this IList<T> _list) where T : ISerializable<JsonObject>
	{
		JsonArray array = new JsonArray(_list.Count);
		foreach (T item in _list)
		{
			array.Add(item.Serialize());
		}
		return array;
	}

	/// <summary>
	/// The vector with every axis made positive.
	/// </summary>
	public static UnityEngine.Vector3 Abs(UnityEngine.Vector3 _vector)
	{
		return new UnityEngine.Vector3(UnityEngine.Mathf.Abs(_vector.x), UnityEngine.Mathf.Abs(_vector.y), UnityEngine.Mathf.Abs(_vector.z));
	}
}
