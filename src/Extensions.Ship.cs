public static partial class Extensions
{
	/// <summary>
	/// An id among the ids.
	/// </summary>
	public static bool Contains(this ushort[] _array, int _value)
	{
		return System.Array.IndexOf(_array, (ushort)_value) >= 0;
	}
}
