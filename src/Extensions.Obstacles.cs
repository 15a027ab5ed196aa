using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Помощники препятствий и сущностей карты: словари, списки, отложенный вызов и виды производителей.
/// </summary>
public static partial class Extensions
{
	/// <summary>
	/// Who makes an item, as flags (ShowMeSettings marks).
	/// </summary>
	[Flags]
	public enum ProducerType
	{
		None = 0,
		Factory = 1,
		Farm = 2,
		Animal = 4,
	}

	/// <summary>
	/// The value of the key; a new one is added first when the key is missing.
	/// </summary>
	public static TValue GetOrNew<TKey, TValue>(this IDictionary<TKey, TValue> _dictionary, TKey _key) where TValue : new()
	{
		TValue value;
		if (!_dictionary.TryGetValue(_key, out value))
		{
			value = new TValue();
			_dictionary.Add(_key, value);
		}
		return value;
	}

	/// <summary>
	/// The first element, or _default when the list is empty.
	/// </summary>
	public static T First<T>(this IList<T> _list, T _default)
	{
		return _list.Count > 0 ? _list[0] : _default;
	}

	/// <summary>
	/// Calls the action after _timeout seconds, while the owner lives and is active.
	/// </summary>
	public static Coroutine CallTimeout(this MonoBehaviour _owner, Action _action, float _timeout)
	{
		return _owner.StartCoroutine(CallTimeout(_action, _timeout));
	}

	private static IEnumerator CallTimeout(Action _action, float _timeout)
	{
		yield return new WaitForSeconds(_timeout);
		_action();
	}
}
