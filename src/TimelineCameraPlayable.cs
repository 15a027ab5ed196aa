/*
 * Moves the GameCamera toward a target camera while its clip plays, syncing with the frame's
 * effective weight once playback time is past zero. At the first play it records the GameCamera's
 * position and orthographic size. Outside play mode it puts them back when paused.
 */
using UnityEngine;
using UnityEngine.Playables;

public class TimelineCameraPlayable : PlayableBehaviour
{
    private Camera TargetCamera;

    public void Init(Camera _targetCamera)
    {
        TargetCamera = _targetCamera;
    }

    /// <summary>
    /// Set once, so later plays keep the values from the first one.
    /// </summary>
    private bool originalSaved = false;
    private Vector3 originalPosition;
    private float originalSize;

    public override void ProcessFrame(Playable playable, FrameData info, object playerData)
    {
        // At time zero the camera is left alone.
        if (TargetCamera != null && playable.GetTime() > 0)
            GameCamera.Instance.SyncCamera(TargetCamera, info.effectiveWeight, false);
    }

    public override void OnBehaviourPlay(Playable playable, FrameData info)
    {
        if (!originalSaved)
        {
            originalPosition = GameCamera.Instance.transform.position;
            originalSize = GameCamera.Instance.Camera.orthographicSize;
            originalSaved = true;
        }

        if (TargetCamera == null || playable.GetTime() <= 0) return;
        
        GameCamera.Instance.SyncCamera(TargetCamera, info.effectiveWeight, false);
    }

    public override void OnBehaviourPause(Playable playable, FrameData info)
    {
        // Restores only in edit mode; in play mode the camera stays where the clip left it.
        if (originalSaved && !Application.isPlaying)
        {
            GameCamera.Instance.transform.position = originalPosition;
            GameCamera.Instance.Camera.orthographicSize = originalSize;
        }
    }
}
