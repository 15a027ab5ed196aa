/*
 * Flies the camera along a curve through the configured points, shaping progress by the chosen
 * easing. The total time is the sum of the elements' Time values. An empty path completes at once,
 * and End stops the coroutine if the action ends early.
 */
using System.Collections;
using UnityEngine;

using Mimenia.SDK.Tutorial;

public class TutorialActionCameraPath : TutorialAction
{
    public const string Name = "Camera/Path";

    [SerializeField]
    private PathElement[] path = new PathElement[0];

    [SerializeField]
    private iTween.EaseType easing = iTween.EaseType.linear;

    protected override void Begin()
    {
        if(path.Length == 0)
        {
            Complete();
            return;
        }

        StartCoroutine(PathRoutine());
    }

    protected override void End()
    {
        StopAllCoroutines();
    }

    private IEnumerator PathRoutine()
    {
        Easing.EaseFunction easeFunc = Easing.Get(easing);

        float totalTime = 0;
        var tempPath = new Vector3[path.Length];

        // Copies positions by index, so the point order matches the path array even though the
        // loop counts down.
        for (int i = tempPath.Length-1; i >= 0; --i)
        {
            tempPath[i] = path[i].Position;
            totalTime += path[i].Time;
        }

        tempPath = iTween.PreparePath(tempPath);
        // Progress advances at 1/totalTime per second; for example, elements with Time 1 and 2
        // give a three-second flight.
        float timestep = 1f / totalTime;
        float p = 0;

        while(p < 1f)
        {
            // The eased value, not raw progress, picks the point on the curve, so easing changes
            // speed along the whole path.
            float easedPos = easeFunc(0, 1, p);
            GameCamera.Instance.ShowInstant(iTween.Interp(tempPath, easedPos));
            p += Time.deltaTime * timestep;
            yield return null;
        }
        
        Complete();
    }

    [System.Serializable]
    private class PathElement
    {
        [VectorPositioner]
        public Vector3 Position;

        /// <summary>
        /// Adds this many seconds to the total path time; the curve parameter is shared, so
        /// segments are not timed individually.
        /// </summary>
        public float Time = 1f;
    }
}
