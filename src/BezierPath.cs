using UnityEngine;

/// <summary>
/// Кривая Безье по опорным точкам (Points): юнит идет по ней через Segments отрезков.
/// </summary>
public class BezierPath : MonoBehaviour
{
    public Transform[] Points = new Transform[0];
    public int Segments = 10;

    /// <summary>
    /// Segments + 1 points of the curve, from the first control point to the last.
    /// </summary>
    public Vector3[] GetPoints()
    {
        Vector3[] result = new Vector3[Segments + 1];
        Vector3[] work = new Vector3[Points.Length];
        for (int s = 0; s <= Segments; s++)
        {
            for (int i = 0; i < work.Length; i++) work[i] = Points[i].position;
            // De Casteljau: each pass blends neighbours at t until one point is left.
            for (int n = work.Length - 1; n > 0; n--)
            {
                for (int i = 0; i < n; i++) work[i] = Vector3.Lerp(work[i], work[i + 1], (float)s / Segments);
            }
            result[s] = work[0];
        }
        return result;
    }
}
