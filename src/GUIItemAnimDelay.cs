/*
 * Freezes the child animators when enabled, waits one frame plus a delay based on the owner's
 * index, then resumes them. This staggers the animations of list items.
 */
using System.Collections;
using UnityEngine;

public sealed class GUIItemAnimDelay : MonoBehaviour
{
    public GUIItem Owner;
    public Animator[] Animators;

    void Reset()
    {
        Owner = GetComponentInParent<GUIItem>();
        Animators = GetComponentsInChildren<Animator>(true);
    }

    void OnEnable()
    {
        StartCoroutine(AnimDelay());
    }

    IEnumerator AnimDelay()
    {
        for (var i = Animators.Length - 1; i >= 0; i--)
        {
            Animators[i].speed = 0;
        }
        yield return null;
        yield return new WaitForSeconds(GetDelayForIndex(Owner.index));
        for (var i = Animators.Length - 1; i >= 0; i--)
        {
            Animators[i].speed = 1;
        }
    }

    public static float GetDelayForIndex(int _index)
    {
        // The delay is 0.12·i − 0.01·i². For example, index 3 gives 0.36 − 0.09 = 0.27 seconds.
        // The delay peaks at index 6 and returns to 0 at index 12.
        return 0.12f * _index - 0.02f * _index * _index / 2;
    }
}
