using UnityEngine;

/// <summary>
/// Помощники окон и элементов интерфейса.
/// </summary>
public static partial class Extensions
{
	public static Vector3 SetX(this Vector3 _vector, float _x)
	{
		_vector.x = _x;
		return _vector;
	}
}
