/*
 * Points this object at Target and stretches its local Z scale to their distance, also in edit
 * mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class RopeDrawer : MonoBehaviour {

    public Transform Target;

    void Update()
    {
        if (Target == null)
            return;

        transform.LookAt(Target);

        Vector3 offset = transform.position - Target.transform.position;
        transform.localScale = transform.localScale.SetZ(offset.magnitude);
    }
}
