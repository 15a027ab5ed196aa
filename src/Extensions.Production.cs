using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Помощники производства.
/// </summary>
public static partial class Extensions
{
	/// <summary>
	/// The vector with x and z each scaled by its own random factor from _min to _max, and no y.
	/// </summary>
	public static Vector3 RandomXZ(this Vector3 _vector, float _min, float _max)
	{
		return new Vector3(_vector.x * Random.Range(_min, _max), 0f, _vector.z * Random.Range(_min, _max));
	}

	/// <summary>
	/// A new list of the items.
	/// </summary>
	public static List<T> ToList<T>(this IList<T> _items)
	{
		return new List<T>(_items);
	}
}
