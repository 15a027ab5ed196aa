/*
 * Forwards taps to another component that implements IClickable.
 */
using UnityEngine;

public class TapPasser : MonoBehaviour, IClickable
{
    public MonoBehaviour Target;

    /// <summary>
    /// Swaps a non-clickable Target for an IClickable component on the same game object, if one
    /// exists.
    /// </summary>
    void OnValidate()
    {
        if (Target == null || Target is IClickable)
        {
            return;
        }

        IClickable clickable = Target.gameObject.GetComponent<IClickable>();
        if (clickable != null)
        {
            Target = clickable as MonoBehaviour;
        }
    }
    public void OnTap()
    {
        if (Target != null)
        {
            (Target as IClickable)?.OnTap();
        }
    }
}
