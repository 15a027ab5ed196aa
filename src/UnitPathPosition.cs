/*
 * Defines a rectangle on the XZ plane, centred on this transform, with wait times and animation
 * states. It returns random or given points in world space, in this object's local space, or in
 * another transform's local space.
 */
using UnityEngine;
using System;

public class UnitPathPosition : MonoBehaviour {
	[Tooltip("Шанс на использование анимаций из списка области")]
	[Range(0, 100)]
	public byte StateChance;
	[Tooltip("Размер области")]
	public Vector2 Size = new Vector3(1,1);
	[Tooltip("Приблизительное время, в течении которого моб будет стоять на точке")]
	public FloatPair Wait = new FloatPair(2, 4.5f);

	[Tooltip("Список возможных анимаций")]
	public UnitAppearance.AnimationState[] States = new UnitAppearance.AnimationState[0];

	public int Users;

	public Vector3 Center {
		get{
			return transform.position;
		}
	}

	public Vector3 GetRandomPoint(bool _local = false, Transform _target = null)
	{
		// With Size (4, 2) the point has x in [-2, 2], z in [-1, 1] and y 0 before transforming.
		Vector3 point = new Vector3((UnityEngine.Random.value - 0.5f) * Size.x, 0, (UnityEngine.Random.value - 0.5f) * Size.y);
        
        return GetPoint(point, _local, _target);
	}

	public Vector3 GetPoint(Vector3 _point, bool _local = false, Transform _target = null)
	{
		// With local requested and no target, the point is returned unchanged in this object's
		// local space.
		if (_local && _target == null)
		{
			return _point;
		}

		_point = transform.TransformPoint(_point);

		if (!_local)
		{
			return _point;
		}

		// The world point is converted into the target's local space.
		return _target.InverseTransformPoint(_point);
	}
}
