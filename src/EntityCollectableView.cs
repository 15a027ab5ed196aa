/*
 * Shows one prefab instance per collection stage of an EntityCollectable. Init subscribes to the
 * owner's collect-animation-complete event and picks a prefab indexed by lives spent. Each event
 * re-picks it and plays a puff, and OnDestroy unsubscribes.
 */
using Mimenia.SDK.Entities;
using UnityEngine;

public class EntityCollectableView : MonoBehaviour, IEntityView
{
	public GameObject[] Prefabs = new GameObject[0];
	public Transform Parent;

	[SerializeField] GameObject activePrefab = null;
	[SerializeField] GameObject activeInstance = null;

	EntityCollectable owner = null;

	void Reset()
	{
		this.Parent = this.transform;
	}

	void SetPrefab(int _index)
	{
		var newPrefab = this.Prefabs.GetClamped(_index);
		// An equal prefab means the same stage, so returning keeps the existing instance instead
		// of recreating it.
		if (this.activePrefab == newPrefab)
			return;

		this.activePrefab = newPrefab;

		if (this.activeInstance != null)
		{
			Destroy(this.activeInstance);
			this.activeInstance = null;
		}

		if (this.activePrefab != null)
		{
			this.activeInstance = Instantiate(this.activePrefab);
			var t = this.activeInstance.transform;
			t.SetParent(this.Parent, false);
			t.localPosition = Vector3.zero;
			this.transform.localScale = Vector3.one;
		}
	}

	#region IEntityView implementation

	public void Init(EntityBase _base, EntityData _data)
	{
		this.owner = _base as EntityCollectable;
		if (this.owner == null)
			return;

		this.owner.OnCollecAnimationComplete += this.UpdatePrefab;
		// The index is lives used so far: LivesMax 3 and Lives 1 gives 2.
		this.SetPrefab(this.owner.LivesMax - this.owner.Lives);
	}

	void OnDestroy()
	{
		// Null when Init received a non-collectable entity, so there is nothing to unsubscribe.
		if (this.owner == null)
			return;

		this.owner.OnCollecAnimationComplete -= this.UpdatePrefab;
		this.owner = null;
	}

	void UpdatePrefab()
	{
		this.SetPrefab(this.owner.LivesMax - this.owner.Lives);
		ClickerObjectBase.PlayPuff(this.Parent.position, "Puff");
	}

	#endregion
}
