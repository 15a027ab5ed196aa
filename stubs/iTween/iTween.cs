// Stand-in for iTween: its ease types and the Catmull-Rom path helpers (PreparePath, Interp), computed as iTween does.
using System;
using UnityEngine;

public class iTween : MonoBehaviour
{
    /// <summary>
    /// The easing curves, in iTween's order (the inspector stores the number).
    /// </summary>
    public enum EaseType
    {
        easeInQuad,
        easeOutQuad,
        easeInOutQuad,
        easeInCubic,
        easeOutCubic,
        easeInOutCubic,
        easeInQuart,
        easeOutQuart,
        easeInOutQuart,
        easeInQuint,
        easeOutQuint,
        easeInOutQuint,
        easeInSine,
        easeOutSine,
        easeInOutSine,
        easeInExpo,
        easeOutExpo,
        easeInOutExpo,
        easeInCirc,
        easeOutCirc,
        easeInOutCirc,
        linear,
        spring,
        easeInBounce,
        easeOutBounce,
        easeInOutBounce,
        easeInBack,
        easeOutBack,
        easeInOutBack,
        easeInElastic,
        easeOutElastic,
        easeInOutElastic,
        punch,
    }

    /// <summary>
    /// Adds a control point before the first and after the last point, mirroring their
    /// neighbours, so that Interp runs through every given point. A closed path (first point equal
    /// to the last) wraps its control points around instead.
    /// </summary>
    public static Vector3[] PreparePath(Vector3[] _path)
    {
        if (_path.Length == 1)
        {
            // A single point: the curve stays on it.
            return new[] { _path[0], _path[0], _path[0], _path[0] };
        }

        var vector3s = new Vector3[_path.Length + 2];
        Array.Copy(_path, 0, vector3s, 1, _path.Length);

        int last = vector3s.Length - 1;
        vector3s[0] = vector3s[1] + (vector3s[1] - vector3s[2]);
        vector3s[last] = vector3s[last - 1] + (vector3s[last - 1] - vector3s[last - 2]);

        if (vector3s[1] == vector3s[last - 1])
        {
            var loop = new Vector3[vector3s.Length];
            Array.Copy(vector3s, loop, vector3s.Length);
            loop[0] = loop[loop.Length - 3];
            loop[loop.Length - 1] = loop[2];
            vector3s = loop;
        }
        return vector3s;
    }

    /// <summary>
    /// Point of the Catmull-Rom spline through a prepared path at t (0 = first point, 1 = last);
    /// each section takes an equal share of t.
    /// </summary>
    public static Vector3 Interp(Vector3[] _pts, float _t)
    {
        int numSections = _pts.Length - 3;
        // Out-of-range t (an overshooting ease) extrapolates the first or last section.
        int currPt = Mathf.Max(0, Mathf.Min(Mathf.FloorToInt(_t * numSections), numSections - 1));
        float u = _t * numSections - currPt;

        Vector3 a = _pts[currPt];
        Vector3 b = _pts[currPt + 1];
        Vector3 c = _pts[currPt + 2];
        Vector3 d = _pts[currPt + 3];

        return 0.5f * ((-a + 3f * b - 3f * c + d) * (u * u * u)
            + (2f * a - 5f * b + 4f * c - d) * (u * u)
            + (-a + c) * u
            + 2f * b);
    }
}
