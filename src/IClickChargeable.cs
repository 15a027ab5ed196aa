using UnityEngine.EventSystems;

// ReSharper disable once CheckNamespace
public interface IClickChargeable : IEventSystemHandler {
    /// <summary>
    /// Sent for a held press rather than a tap.
    /// </summary>
    void OnLongPress();
}
