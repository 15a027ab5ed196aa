/*
 * Creates an item view for Item at Position, optionally replaces its sprite with CustomImage, and
 * completes immediately.
 */
using UnityEngine;
using Mimenia.SDK.Tutorial;
using Mimenia.SDK.Items;

public class TutorialActionSpawnItem : TutorialAction
{
	public const string Name = "Misc/SpawnItem";

	public Item Item;

	[VectorPositioner]
	public Vector3 Position;

	public Sprite CustomImage;

	protected override string Autoname()
	{
		// Data named Coin with Count 3 adds " Coin x 3" to the name.
		return base.Autoname() + (Item != null && Item.Data != null ? " " + Item.Data.name + " x " + Item.Count : string.Empty);
	}

	protected override void Begin()
	{
		var view = ItemObject.Create(Item, Position);

		if(CustomImage != null)
			view.Sprite.sprite = CustomImage;

		Complete();
	}
}
