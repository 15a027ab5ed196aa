/*
 * Sets the game camera to the chosen zoom level and completes at once, without waiting for the
 * zoom.
 */
using UnityEngine;

using Mimenia.SDK.Tutorial;

public class TutorialActionCameraZoom : TutorialAction
{
    public const string Name = "Camera/Zoom";

    public GameCamera.ZoomLevel Zoom = GameCamera.ZoomLevel.Normal;

    protected override void Begin()
    {
        GameCamera.Instance.Zoom(Zoom);

        Complete();
    }
}
