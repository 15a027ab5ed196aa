/*
 * Displays progress as the fill amount of a UI Image, in Unity's 0 to 1 fill range; curPorgress
 * reads and writes it, and Set writes it.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProgressBubble : Bubble
{
	[SerializeField]
	private Image progress;

	public float curPorgress
	{
		get
		{
			return progress.fillAmount;
		}
		set
		{
			progress.fillAmount = value;
		}
	}

	public void Set(float progress, Sprite icon)
	{
		this.progress.fillAmount = progress;
	}
}
