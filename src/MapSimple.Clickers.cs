using UnityEngine;

/// <summary>
/// Карта: точки земли, которые видит камера.
/// </summary>
public partial class MapSimple : MonoBehaviour
{
	public static MapSimple Instance { get; private set; }

	void Awake()
	{
		Instance = this;
	}

	/// <summary>
	/// A random point of the ground (y = 0) that the camera (the game camera when null) sees.
	/// </summary>
	public Vector3 GetVisiblePoint(Camera _camera)
	{
		Ray ray = (_camera != null ? _camera : GameCamera.Instance.Camera).ScreenPointToRay(new Vector3(Random.value * Screen.width, Random.value * Screen.height, 0f));
		return ray.origin - ray.direction * (ray.origin.y / ray.direction.y);
	}
}
