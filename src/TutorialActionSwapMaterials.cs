/*
 * Assigns Material to every SpriteRenderer under each entity target's view and each UI target,
 * then completes.
 */
using UnityEngine;
using Mimenia.SDK.Tutorial;

public class TutorialActionSwapMaterials : TutorialAction
{
	public const string Name = "Visual/Swap Material";

	public Material Material;

	protected override void Begin()
	{
		for (int i = 0; i < Targets.Count; i++)
		{
			var entity = Targets[i];
			DoSwap(entity.ViewGameObject);
		}

		for (int i = 0; i < UITargets.Count; i++)
		{
			var ent = UITargets[i];
			DoSwap(ent);
		}

		Complete();
	}

	void DoSwap(GameObject _obj)
	{
		if (_obj == null)
			return;

		// Passing true includes inactive children. Setting sharedMaterial changes the renderer's
		// shared slot rather than creating an instance.
		var spriteRenderers = _obj.GetComponentsInChildren<SpriteRenderer>(true);
		foreach (var spriteRenderer in spriteRenderers)
		{
			spriteRenderer.sharedMaterial = Material;
		}
	}
}
