using System.Collections;
using UnityEngine;

/// <summary>
/// Ходячий персонаж карты с видом (appearance): бродит по коробке, пока его не остановят.
/// </summary>
public partial class Unit : MonoBehaviour
{
	public float Speed = 1f;
	public Transform appearanceNode;
	[System.NonSerialized]
	public UnitAppearance appearance;

	private Coroutine walking;

	/// <summary>
	/// Walks from one random point to another inside the box of _size (x, z) around _center; without a center,
	/// inside the zone it stands in.
	/// </summary>
	public void MoveAroundGlobal(Vector3? _center, Vector2 _size = default(Vector2))
	{
		Bounds box = _center.HasValue ? new Bounds(_center.Value, new Vector3(_size.x, 0f, _size.y)) : AreaManager.FindArea(transform.position).ZoneBorder;
		StopWalking();
		walking = StartCoroutine(Wander(box));
	}

	IEnumerator Wander(Bounds _box)
	{
		while (true)
		{
			yield return WalkTo(_box.GetRandomPoint(false).SetY(transform.position.y));
			yield return null;
		}
	}

	public void StopWalking()
	{
		if (walking != null) StopCoroutine(walking);
		walking = null;
	}
}
