using Mimenia.SDK.GUI;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Окно праздника с текстом и картинкой.
/// </summary>
public class UINewFestivalInterface : WindowBase
{
	[SerializeField]
	private Text text;
	[SerializeField]
	private Image image;

	/// <summary>
	/// Shows the localised _text and _image.
	/// </summary>
	public void SetText(StringLocale _text, Sprite _image)
	{
		text.text = _text;
		image.sprite = _image;
	}
}
