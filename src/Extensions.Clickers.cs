using System.Collections.Generic;
using UnityEngine;

public static partial class Extensions
{
	/// <summary>
	/// Puts the list in random order.
	/// </summary>
	public static void Shuffle<T>(this IList<T> _list)
	{
		for (int i = _list.Count - 1; i > 0; i--)
		{
			int j = Random.Range(0, i + 1);
			T item = _list[i];
			_list[i] = _list[j];
			_list[j] = item;
		}
	}

	/// <summary>
	/// A random point inside the box; without _randomY at the height of its center.
	/// </summary>
	public static Vector3 GetRandomPoint(this Bounds _bounds, bool _randomY)
	{
		Vector3 min = _bounds.min, max = _bounds.max;
		return new Vector3(Random.Range(min.x, max.x), _randomY ? Random.Range(min.y, max.y) : _bounds.center.y, Random.Range(min.z, max.z));
	}
}
