/*
 * Receives vehicle path start and finish notifications, and each move step with previous and
 * current positions and node rotation.
 */
using UnityEngine;


public interface IVehicleMoveReactor {
    void PathBegin(Vehicle.PathData _data);
    void PathDone(Vehicle.PathData _data);
    void OnMove(Transform _trans, Vector3 _positionPrevious, Vector3 _positionCurrent, Quaternion _nodeRotation);
}
