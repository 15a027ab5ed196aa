/*
 * Adjusts the GameCamera zoom limits to the screen orientation. Awake subscribes to the static
 * GUIManager dimension-change event and applies the settings once at startup. Each change picks
 * the portrait or landscape values and reapplies them to the camera.
 */
using UnityEngine;
using Mimenia.SDK.GUI;

public class CameraForPortrait : MonoBehaviour {
	[Header("Zoom for portrait")]
	[SerializeField]
	[Tooltip("Максимальный и минимальный зумы для портретного режима")]
	private float minZoomForPortrait;
	[SerializeField]
	private float maxZoomForPortrait;
	[SerializeField]
	[Tooltip("зум при входе в производственные здания")]
	private float ZoomClosePortrait;
	[Header("Zoom for landscape")]
	[SerializeField]
	[Tooltip("Максимальный и минимальный зумы для Landscape режима")]
	private float minZoomForLandscape;
	[SerializeField]
	private float maxZoomForLandscape;
	[SerializeField]
	[Tooltip("зум при входе в производственные здания")]
	private float ZoomCloselandscape;

    void Awake()
    {       
		GUIManager.OnDimentionChangeGlobal += ChangeResolution;
		ChangeResolution();
    }

    private void OnDestroy()
    {
		// Removing the handler keeps the static event from calling into a destroyed component.
		GUIManager.OnDimentionChangeGlobal -= ChangeResolution;
    }

	void ChangeResolution()
	{
		// Only activeSelf is checked, so a disabled parent does not stop the update.
		if (!gameObject.activeSelf)
		{
			return;
		}
		GameCamera _camera = GetComponent<GameCamera>();

		if (!GUIManager.isLandscape)
		{
			// Limits are set before zooming to the Default level, then the Close level's value is
			// replaced for the current orientation.
			_camera.SetZoomMinMax(minZoomForPortrait, maxZoomForPortrait);
			_camera.Zoom(GameCamera.ZoomLevel.Default, true);
			_camera.SetZoomValue(GameCamera.ZoomLevel.Close, ZoomClosePortrait);
		}
		else
		{
			_camera.SetZoomMinMax(minZoomForLandscape, maxZoomForLandscape);
			_camera.Zoom(GameCamera.ZoomLevel.Default, true);
			_camera.SetZoomValue(GameCamera.ZoomLevel.Close, ZoomCloselandscape);
		}
	}
}
