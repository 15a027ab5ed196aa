/*
 * Puts an icon bubble or a custom bubble over the owner's targets, entity targets first and then
 * UI targets. It completes at once without waiting for the bubble's lifetime. With
 * FirstTargetOnly, only the first usable entity gets a bubble, or the first UI target when there
 * is none.
 */
using UnityEngine;
using Mimenia.SDK.Tutorial;

public class TutorialActionShowBubble : TutorialAction
{
	public const string Name = "Visual/Bubble";

	[Tooltip("Иконка для показа стандартного иконного пузырька")]
	public Sprite Icon;

	[Header("Нестандартный пузырек. Icon игнорируются когда он указан")]
	public Bubble CustomBubble;

	[Tooltip("Если не проставлена - иконки появяться над всеми указанными целями")]
	public bool FirstTargetOnly = true;

	[Tooltip("Время жизни пузырька")]
	public float Time = 5;

	protected override void Begin()
	{
		for (int i = 0; i < Owner.Targets.Count; i++)
		{
			var entity = Owner.Targets[i];
			// Entities without a view are skipped and never count as the first target.
			if (entity == null || entity.ViewObject == null)
				continue;

			ApplyBubble(entity.ViewObjectTransform);

			if (FirstTargetOnly)
			{
				Complete();
				return;
			}
		}

		for (int i = 0; i < Owner.UITargets.Count; i++)
		{
			var obj = Owner.UITargets[i];
			ApplyBubble(obj.transform);

			if (FirstTargetOnly)
			{
				Complete();
				return;
			}
		}

		Complete();
	}

	void ApplyBubble(Transform target)
	{
		var node = Bubbles.GetBubbleNode(target);
		var bComponent = node.GetComponent<BubbleNode>();

		if (!CustomBubble)
		{
			// With neither a custom bubble nor an icon, the node's bubbles are hidden instead.
			if (!Icon)
			{
				Bubbles.Hide(node);
				bComponent.HideStuff();
			}
			else
			{
				bComponent.HideStuff(true);

				// A Time of zero or less shows the icon with no lifetime.
				if (Time > 0)
					Bubbles.ShowIcon(node, Icon, Time, null);
				else
					Bubbles.ShowIcon(node, Icon, null);
			}
		}
		else
		{
			bComponent.HideStuff(true);
			var b = Bubbles.BPrefab(CustomBubble.gameObject);
			if (Icon)
			{
				// The icon is applied only when the built bubble is an IconBubble.
				var iconBubble = b as IconBubble;
				if (iconBubble)
					iconBubble.Set(Icon);
			}

			var groupBubble = Bubbles.ShowCustom(node, new[] { b });
			// With a Time of zero or less, the custom group is never destroyed here.
			if (Time > 0)
				GameObject.Destroy(groupBubble.gameObject, Time);
		}
	}
}
