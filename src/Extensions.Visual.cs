using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Помощники визуальных компонентов: элементы массивов, векторы, корутины и UV спрайта.
/// </summary>
public static partial class Extensions
{
	/// <summary>
	/// The first element, or default when the array is empty.
	/// </summary>
	public static T First<T>(this T[] _array)
	{
		return _array.Length > 0 ? _array[0] : default(T);
	}

	/// <summary>
	/// The element at _index, or default when the index is out of range.
	/// </summary>
	public static T Get<T>(this IList<T> _list, int _index)
	{
		return _list.IsInRange(_index) ? _list[_index] : default(T);
	}

	/// <summary>
	/// The element at _index clamped into the list, so an index past the end gives the last one.
	/// </summary>
	public static T GetClamped<T>(this IList<T> _list, int _index)
	{
		return _list[Mathf.Clamp(_index, 0, _list.Count - 1)];
	}

	public static Vector3 SetY(this Vector3 _vector, float _y)
	{
		_vector.y = _y;
		return _vector;
	}

	/// <summary>
	/// Each axis of _vector scaled by its own random factor from _min to _max: by default up to the vector either way.
	/// </summary>
	public static Vector3 RandomXYZ(this Vector3 _vector, float _min = -1f, float _max = 1f)
	{
		return Vector3.Scale(_vector, new Vector3(Random.Range(_min, _max), Random.Range(_min, _max), Random.Range(_min, _max)));
	}

	/// <summary>
	/// Starts the routine in place of the one kept in _coroutine, which is stopped first.
	/// </summary>
	public static void StartCoroutine(this MonoBehaviour _owner, IEnumerator _routine, ref Coroutine _coroutine)
	{
		_owner.StopCoroutine(ref _coroutine);
		_coroutine = _owner.StartCoroutine(_routine);
	}

	public static void StopCoroutine(this MonoBehaviour _owner, ref Coroutine _coroutine)
	{
		if (_coroutine != null)
			_owner.StopCoroutine(_coroutine);
		_coroutine = null;
	}

	/// <summary>
	/// The sprite's rect in its texture as UVs, drawn in by _inset pixels on each side (half a pixel keeps samples off the neighbours).
	/// </summary>
	public static Rect UVs(this Sprite _sprite, Vector2 _inset)
	{
		Rect rect = _sprite.rect;
		Vector2 size = new Vector2(_sprite.texture.width, _sprite.texture.height);
		return new Rect((rect.x + _inset.x) / size.x, (rect.y + _inset.y) / size.y, (rect.width - 2f * _inset.x) / size.x, (rect.height - 2f * _inset.y) / size.y);
	}
}
