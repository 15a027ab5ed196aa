using System;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Фон под окнами на весь экран: нажатия по нему - нажатия по карте.
/// </summary>
public class WindowBackground : MonoBehaviour, IPointerClickHandler
{
	public static WindowBackground Instance;

	/// <summary>
	/// A click on the map, at its screen point.
	/// </summary>
	public event Action<Vector2> MapClick;

	void Awake()
	{
		Instance = this;
	}

	public void OnPointerClick(PointerEventData _eventData)
	{
		MapClick.Execute(_eventData.position);
	}
}
