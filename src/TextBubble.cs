/*
 * Shows either a raw string or a fraction as a whole percent with a plus sign; for example, 0.3
 * becomes "+30%".
 */
using UnityEngine;
using UnityEngine.UI;

public class TextBubble : Bubble
{
	[SerializeField]
	private Text textMesh;

	public void Set(float bonus)
	{
		int num = Mathf.RoundToInt(bonus * 100f);
		textMesh.text = "+" + num + "%";
	}

	public void Set(string text)
	{
		textMesh.text = text;
	}
}
