/*
 * Moves the camera to a fixed point after stopping any follow. With TransformCamera off, it asks
 * the camera to show that map point over Duration and completes at once. Otherwise a coroutine
 * moves the camera transform there frame by frame and completes when it arrives.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using Mimenia.SDK.Tutorial;

using Component = UnityEngine.Component;

public class TutorialActionCameraMoveAt : TutorialAction
{
    public const string Name = "Camera/MoveAt";

    [VectorPositioner]
    public Vector3 CameraTransformPosition;

    public float Duration;

    [Tooltip("Если истина - использует значение как позицию для Transform камеры и подстраивает зум под него. Если ложь - показывает точку на карте")]
    public bool TransformCamera = true;

    protected override void Begin()
    {
        GameCamera.Instance.StopFollow();
        if(!TransformCamera)
        {
            GameCamera.Instance.Show(CameraTransformPosition, Duration);
            Complete();
        }
        else
        {
            StartCoroutine(Mover());
        }
    }

    protected override void End()
    {
        // Stops the move coroutine if the action ends before arrival.
        StopAllCoroutines();
    }

    IEnumerator Mover()
    {
        var trans = GameCamera.Instance.transform;

        Vector3 startPos = trans.position;
        float progress = 0.0f;

        do
        {
            // Progress grows by frame time over Duration and is clamped at 1; for example,
            // Duration 2 with 0.02 s frames reaches 1 after 100 frames. Duration 0 gives infinity,
            // clamped to 1, so the move lands in one frame.
            progress = Mathf.Min(progress + Time.deltaTime / Duration, 1.0f);
            GameCamera.Instance.MoveTo(Vector3.Lerp(startPos, CameraTransformPosition, progress));
            yield return null;
        }
        while((trans.position - CameraTransformPosition).sqrMagnitude > 0.25f);

        yield return null;

        GameCamera.Instance.MoveTo(CameraTransformPosition);

        Complete();
    }
}
