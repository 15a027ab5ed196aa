/*
 * An icon button bubble that can draw through a world SpriteRenderer, a UI Image, or both. Set
 * gives the same sprite to whichever exists and stores the tap callback; GetSprite prefers the
 * SpriteRenderer.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class IconBubble : BubbleButton
{
	[SerializeField]
	private SpriteRenderer icon;

	[SerializeField]
	private Image iconGui;

	public void Set(Sprite _icon, Action _onConfirm = null)
	{
		if (icon != null)
		{
			icon.sprite = _icon;
		}
		if (iconGui != null)
		{
			iconGui.sprite = _icon;
		}
		// Omitting the callback clears any callback stored earlier.
		onClick = _onConfirm;
	}

	public Sprite GetSprite()
	{
		if (icon != null)
		{
			return icon.sprite;
		}
		if (iconGui != null)
		{
			return iconGui.sprite;
		}
		return null;
	}

	public void Confirm()
	{
		OnTap();
	}

	public override void SetRotation(float _angleDegrees)
	{
		Transform transform = base.transform;
		Transform transform2 = ((icon != null) ? icon.transform : iconGui.transform);
		// Rotating the bubble by minus the angle and the icon by plus the angle cancels out for
		// the icon, so it keeps its on-screen orientation. This is skipped when the icon is the
		// bubble's own transform, because the second write would overwrite the first.
		if (transform != transform2)
		{
			transform.localRotation = Quaternion.Euler(0f, 0f, 0f - _angleDegrees);
			transform2.localRotation = Quaternion.Euler(0f, 0f, _angleDegrees);
		}
	}
}
