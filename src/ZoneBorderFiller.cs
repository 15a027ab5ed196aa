/*
 * A border plane variant holding a part element and an inward distance.
 */
using UnityEngine;

public class ZoneBorderFiller : ZoneBorderPlane
{
    public ZoneBorderElement Part;
    public float MoveInsideDistance = 1;

    public override void SetSize(Vector3 _min, Vector3 _max)
    {
        

    }
}
