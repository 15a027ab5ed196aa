/*
 * Exposes a tap, received through IClickable, as a C# event for listeners.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public class OnTapListener : MonoBehaviour, IClickable
{
    public event Action onTap;
    public void OnTap()
    {
        onTap?.Execute();
    }
}
