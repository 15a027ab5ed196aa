/*
 * Copies a float field, which animation can drive, into the sorting order of a Renderer and/or
 * SortingGroup on the same object. Awake seeds the field from the current order, and in play mode
 * OnEnable starts one polling coroutine per component found, each truncating the float to int
 * every 0.08 seconds.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Rendering;

[ExecuteInEditMode]
public class AnimatableSortingOrder : MonoBehaviour
{
    Renderer sr;
    SortingGroup sg;
    /// <summary>
    /// Shared by every instance, so the loops reuse one wait object instead of allocating each
    /// pass.
    /// </summary>
    static WaitForSeconds waiter = new WaitForSeconds(0.08f);
    [Tooltip("Слой")]
    public float sortingLayer;

    void Awake()
    {
        sr = GetComponent<Renderer>();
        sg = GetComponent<SortingGroup>();

        if (sr != null)
            sortingLayer = sr.sortingOrder;

        // When both components exist, the SortingGroup's order wins as the starting value.
        if (sg != null)
            sortingLayer = sg.sortingOrder;
    }

    void OnEnable()
    {
        if (!Application.isPlaying)
            return;

        StopAllCoroutines();

        if (sr != null)
            StartCoroutine(SpriteSorter());

        if (sg != null)
            StartCoroutine(GroupSorter());
    }

    private void Reset()
    {
        SpriteRenderer[] sprites = GetComponentsInChildren<SpriteRenderer>();
        int max = sprites.Length > 0 ? 10000 : 0;

        foreach (var item in sprites)
        {
            max = Mathf.Min(item.sortingOrder, max);
        }

        this.sortingLayer = max;
    }

    IEnumerator SpriteSorter()
    {
        for (; ; )
        {
            int layer = (int)sortingLayer;

            sr.sortingOrder = layer;

            yield return waiter;
        }
    }

    IEnumerator GroupSorter()
    {
        for (; ; )
        {
            int layer = (int)sortingLayer;

            sg.sortingOrder = layer;

            yield return waiter;
        }
    }
}
