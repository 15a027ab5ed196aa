using System.Collections.Generic;
using UnityEngine;

public static partial class Extensions
{
	/// <summary>
	/// The point on the ground plane: (x, z).
	/// </summary>
	public static Vector2 xz(this Vector3 _vector)
	{
		return new Vector2(_vector.x, _vector.z);
	}

	public static Vector3 SetZ(this Vector3 _vector, float _z)
	{
		_vector.z = _z;
		return _vector;
	}

	public static bool IsInside(this Vector3 _point, Bounds _bounds)
	{
		return _bounds.Contains(_point);
	}

	/// <summary>
	/// The ray from the camera through the mouse.
	/// </summary>
	public static Ray MouseRay(this Camera _camera)
	{
		return _camera.ScreenPointToRay(Input.mousePosition);
	}

	/// <summary>
	/// The world point of the box's centre.
	/// </summary>
	public static Vector3 GetPoint(this BoxCollider _box)
	{
		return _box.transform.TransformPoint(_box.center);
	}

	public static TValue[] ToArray<TKey, TValue>(this Dictionary<TKey, TValue>.ValueCollection _values)
	{
		var array = new TValue[_values.Count];
		_values.CopyTo(array, 0);
		return array;
	}
}
