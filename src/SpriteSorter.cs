/*
 * Orders child sprite renderers by their offset from this object along the main camera's backward
 * axis, scaled by 1000. Reset sorts them and assigns consecutive orders in the editor. At runtime
 * a coroutine reassigns orders at the end of each frame, and the renderer list is refreshed when
 * children change.
 */
using System;
using System.Collections;
using UnityEngine;

public class SpriteSorter : MonoBehaviour
{
    public SpriteRenderer[] Renderers;

    Coroutine sortingRoutine;

    private void Reset()
    {
        Renderers = GetComponentsInChildren<SpriteRenderer>(true);

        Vector3 fwd = -Camera.main.transform.forward * 1000;
        Vector3 cameraPos = Camera.main.transform.position;

        // Renderers nearer the camera along its view axis sort later, so they receive higher
        // orders.
        Array.Sort(Renderers, (SpriteRenderer l, SpriteRenderer r) =>
        {
            return Math.Sign(
                Vector3.Dot(fwd, l.transform.position - cameraPos)
                - Vector3.Dot(fwd, r.transform.position - cameraPos));
        });

        for (int i = Renderers.Length - 1; i >= 0; i--)
            Renderers[i].sortingOrder = i;
    }

    void OnEnable()
    {
        if (Renderers == null)
            Renderers = GetComponentsInChildren<SpriteRenderer>(true);

        this.StartCoroutine(SortingRoutine(), ref sortingRoutine);
    }

    void OnDisable()
    {
        this.StopCoroutine(ref sortingRoutine);
    }

    void OnTransformChildrenChanged()
    {
        Renderers = GetComponentsInChildren<SpriteRenderer>(true);
    }

    IEnumerator SortingRoutine()
    {
        Vector3 fwd = -Camera.main.transform.forward * 1000;

        WaitForEndOfFrame waiter = new WaitForEndOfFrame();

        OnTransformChildrenChanged();

        for (; ; )
        {
            yield return waiter;

            Vector3 rootPos = transform.position;

            foreach (var item in Renderers)
            {
                // Example: a sprite 0.01 units nearer the camera than the root gets order 10.
                item.sortingOrder = Mathf.RoundToInt(Vector3.Dot(fwd, item.transform.position - rootPos));
            }
        }
    }
}
