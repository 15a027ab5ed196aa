using Mimenia.SDK.GUI;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Switches an Image between active and passive sprites; with no passive sprite, it dims the
/// current sprite to half alpha instead. It starts active without touching the image until set.
/// </summary>
public class SpriteToggle : GUIItem
{
	[SerializeField]
	private Sprite activeSprite;
	[SerializeField]
	private Sprite passiveSprite;
	[SerializeField]
	private Image image;

    private bool _isCheced = true;

    public bool Active
	{
		get
		{
			return _isCheced;
		}
		set
        {
            _isCheced = value;
            if (passiveSprite == null)
                image.color = value? Color.white : new Color (1, 1, 1, 0.5f);
			else
				image.sprite = value? activeSprite : passiveSprite;
		}
	}
}
