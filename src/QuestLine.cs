/*
 * Fills one row of the quest window from a quest objective: its icon, its text, and a progress
 * count that is colored once reached. It then shows either a done mark or an info button that
 * closes all windows and shows the objective.
 */
using UnityEngine;
using UnityEngine.UI;
using Mimenia.SDK.GUI;


/// <summary>
/// Quest line item.
/// </summary>
public class QuestLine : GUIItem {

	/// <summary>
	/// The item image.
	/// </summary>
	[SerializeField]
	Image
		itemImage = null;

	/// <summary>
	/// The item progress.
	/// </summary>
	[SerializeField]
	Text
		itemProgress = null;

	/// <summary>
	/// The item description.
	/// </summary>
	[SerializeField]
	Text
		itemDescription = null;

	[SerializeField]
	Button
		infoButton = null;

	[SerializeField]
	Image
		okImage = null;

	[SerializeField]
	GameObject
		divider = null;

	/// <summary>
	/// Shows the objective.
	/// </summary>
	internal void Init(QuestActions.Objective obj)
	{
		itemImage.sprite = obj.Icon;
		itemDescription.text = obj.Text;
		// Rows are reused, so listeners left from an earlier objective are removed before a new
		// one may be added.
		infoButton.onClick.RemoveAllListeners ();
		// A count appears only for multi-step objectives: MaxProgress 1 hides it, while 3 shows "2
		// / 3".
		itemProgress.enabled = obj.MaxProgress > 1;
		itemProgress.text = obj.Progress + " / " + obj.MaxProgress;
		ExtendedChangeColor (obj.Progress >= obj.MaxProgress ? GoodColor : StandartColor, itemProgress);

		if(obj.IsComplete)
		{
			okImage.enabled = true;
			infoButton.gameObject.SetActive(false);
		}
		else
		{
			okImage.enabled = false;
			infoButton.gameObject.SetActive(true);
			infoButton.onClick.AddListener (() => {
				GUIManager.Instance.CloseAllWindows(false);
				obj.Show();
			});
		}
	}

	public void SetActiveDivider(bool active)
	{
		divider.gameObject.SetActive(active);
	}
}
