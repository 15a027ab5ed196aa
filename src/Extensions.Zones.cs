using System.Collections.Generic;

public static partial class Extensions
{
	/// <summary>
	/// A random element, or _default when the list is empty.
	/// </summary>
	public static T GetRandom<T>(this IList<T> _list, T _default = default(T))
	{
		return _list.Count > 0 ? _list[UnityEngine.Random.Range(0, _list.Count)] : _default;
	}
}
