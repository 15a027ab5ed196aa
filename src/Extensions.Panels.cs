using System.Collections.Generic;

public static partial class Extensions
{
	/// <summary>
	/// The last element; default when the list is empty.
	/// </summary>
	public static T Last<T>(this IList<T> _list)
	{
		return _list.Count > 0 ? _list[_list.Count - 1] : default(T);
	}

}
