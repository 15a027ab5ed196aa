using UnityEngine;

/// <summary>
/// Turns the object to face the main camera when it is enabled (BillboardRealtime does it every frame).
/// </summary>
public class Billboard : MonoBehaviour
{
	void OnEnable()
	{
		ApplyBillboardRotation(transform, Camera.main);
	}

	/// <summary>
	/// Turns the object the way the camera looks: _reverse turns it round, _onlyY keeps it upright (turned about y only),
	/// NullifyZ keeps its top up instead of rolling with the camera.
	/// </summary>
	public static void ApplyBillboardRotation(Transform _transform, Camera _camera, bool _reverse = false, bool _onlyY = false, bool NullifyZ = true)
	{
		if (_camera == null)
			return;
		Transform camera = _camera.transform;
		Vector3 forward = _reverse ? -camera.forward : camera.forward;
		if (_onlyY)
			forward.y = 0f;
		_transform.rotation = Quaternion.LookRotation(forward, NullifyZ || _onlyY ? Vector3.up : camera.up);
	}
}
