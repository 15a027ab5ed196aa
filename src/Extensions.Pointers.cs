using System.Collections.Generic;
using UnityEngine;

public static partial class Extensions
{
	/// <summary>
	/// The sign of each part: -1 for a negative one, else 1.
	/// </summary>
	public static Vector3 Sign(this Vector3 _vector)
	{
		return new Vector3(Mathf.Sign(_vector.x), Mathf.Sign(_vector.y), Mathf.Sign(_vector.z));
	}

	/// <summary>
	/// A copy of the pairs, so that the dictionary may change while they are gone through.
	/// </summary>
	public static KeyValuePair<TKey, TValue>[] ToArray<TKey, TValue>(this IDictionary<TKey, TValue> _dictionary)
	{
		KeyValuePair<TKey, TValue>[] pairs = new KeyValuePair<TKey, TValue>[_dictionary.Count];
		_dictionary.CopyTo(pairs, 0);
		return pairs;
	}
}
