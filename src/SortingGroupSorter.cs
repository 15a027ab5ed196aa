/*
 * Keeps a SortingGroup on this object only while some child or its descendants hold one. Every
 * half second it sets each collected child group's sorting order from its depth along the camera's
 * view axis, in this object's local space. The child list is rebuilt whenever children change, and
 * the coroutine starts with the component enabled and stops when disabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;

public class SortingGroupSorter : MonoBehaviour
{
    List<SortingGroup> childGroups = new List<SortingGroup>();
    Coroutine sortingRoutine;

    void OnEnable()
    {
        this.StartCoroutine(SortingRoutine(), ref sortingRoutine);
    }

    void OnDisable()
    {
        this.StopCoroutine(ref sortingRoutine);
    }

    void OnTransformChildrenChanged()
    {
        childGroups.Clear();

        foreach (Transform child in transform)
        {
            SortingGroup sg = child.GetComponentInChildren<SortingGroup>();

            if (sg != null)
                childGroups.Add(sg);
        }

        SortingGroup self = GetComponent<SortingGroup>();

        if ((childGroups.Count == 0) != (self == null))
        {
            if (self == null)
                gameObject.AddComponent<SortingGroup>();
            else
                Destroy(self);
        }
    }

    IEnumerator SortingRoutine()
    {
        // Waits one frame before reading the camera and the children.
        yield return null;

        Vector3 fwd = -Camera.main.transform.forward * 1000;
        WaitForSeconds waiter = new WaitForSeconds(0.5f);

        OnTransformChildrenChanged();

        if(childGroups == null)
        {
            sortingRoutine = null;
            yield break;
        }

        // Captured once, so later movement of this object is not reflected in the orders.
        Matrix4x4 matrix = transform.worldToLocalMatrix;

        for (; ; )
        {
            yield return waiter;

            foreach (var group in childGroups)
            {
                group.sortingOrder = Mathf.RoundToInt(Vector3.Dot(fwd, matrix.MultiplyPoint(group.transform.position)));
            }
        }
    }
}
