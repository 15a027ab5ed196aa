/*
 * Shows an item icon with either a percent bonus or a recipe count, and closes its bubble once a
 * drag ends. In bonus mode it listens for camera drag ends while enabled. SetReciept switches to
 * recipe mode: it drops the camera listener and listens once for DragItemPrefab's item drag to end
 * instead.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemBubble : TextBubble
{
	[SerializeField]
	private Image icon;

	[SerializeField]
	private Transform panesTransform;

	internal void Set(float bonus, Sprite sprite)
	{
		icon.sprite = sprite;
		Set(bonus);
		panesTransform.localPosition = new Vector3(-1.5f, 0f, 0f);
		// Leaving recipe mode removes the item-drag listener so that it cannot hide this bubble
		// later.
		DragItemPrefab.OnDragEnd -= OnRecipeeDragEnd;
	}

	private void OnEnable()
	{
		GameCamera.OnDragEnd += OnDragEnd;
	}

	private void OnDisable()
	{
		GameCamera.OnDragEnd -= OnDragEnd;
	}

	private void OnDragEnd(MapObject _map)
	{
		GameCamera.OnDragEnd -= OnDragEnd;
		// The grandparent and the parent's name are passed to Bubbles.Hide; with no parent,
		// nothing is hidden.
		Transform arg = ((base.transform.parent != null) ? base.transform.parent.parent : null);
		if (arg != null)
		{
			Bubbles.Hide(arg, base.transform.parent.name, 0f);
		}
	}

	public void SetReciept(int count, Sprite sprite)
	{
		panesTransform.localPosition = new Vector3(0f, 0.5f, 0f);
		GameCamera.OnDragEnd -= OnDragEnd;
		icon.sprite = sprite;
		Set(count.ToString());
		DragItemPrefab.OnDragEnd -= OnRecipeeDragEnd;
		// Removing before adding keeps exactly one subscription, however many times this is
		// called.
		DragItemPrefab.OnDragEnd += OnRecipeeDragEnd;
	}

	private void OnRecipeeDragEnd(int _itemId, bool _isCanceled)
	{
		DragItemPrefab.OnDragEnd -= OnRecipeeDragEnd;
		// The handler unsubscribes itself first and checks for a destroyed object, because the
		// static event can outlive the bubble.
		if (this != null && base.transform.parent != null)
		{
			Bubbles.Hide(base.transform.parent.GetComponent<BubbleGroup>(), 0f);
		}
	}
}
