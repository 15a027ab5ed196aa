using UnityEngine.EventSystems;

// ReSharper disable once CheckNamespace
public interface IClickable : IEventSystemHandler {
    /// <summary>
    /// Raised through the Unity event system for a tap.
    /// </summary>
    void OnTap();
}
