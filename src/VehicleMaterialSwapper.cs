/*
 * Acts as a vehicle move reactor that swaps every listed sprite renderer to MaterialMoving when a
 * path begins and to MaterialIdle when it ends. Per-frame movement is ignored.
 */
using UnityEngine;

public class VehicleMaterialSwapper : MonoBehaviour, IVehicleMoveReactor
{
	public Material MaterialMoving;
	public Material MaterialIdle;

	public SpriteRenderer[] Renderers = new SpriteRenderer[0];

	public void PathBegin(Vehicle.PathData _data)
	{
		for (int i = this.Renderers.Length - 1; i >= 0; i--)
			this.Renderers[i].material = this.MaterialMoving;
	}
	public void PathDone(Vehicle.PathData _data)
	{
		for (int i = this.Renderers.Length - 1; i >= 0; i--)
			this.Renderers[i].material = this.MaterialIdle;
	}
	public void OnMove(Transform _trans, Vector3 _positionPrevious, Vector3 _positionCurrent, Quaternion _nodeRotation) { }
}
