/*
 * Tutorial step that shows the orders of its owning quest in the quest window, limits the camera
 * to UI meanwhile, and completes once that window closes.
 */
using UnityEngine;

using Mimenia.SDK;
using Mimenia.SDK.GUI;
using Mimenia.SDK.Tutorial;

using System.Linq;


public class QuestActionQuestWindow : TutorialAction
{
	public const string 
		Name = "Windows/ShowQuestWindow";

	QuestsInterface
		UI;

	protected override void Begin ()
	{
		var thisQuests = Root as QuestActions;
		// Only a quest root has orders to show; any other root finishes the step at once.
		if(thisQuests == null)
		{
			Debug.LogWarning("Cannot open quest window from normal tutorial.");
			Complete();
			return;
		}

		UI = GUIManager.Instance.GetWindow<QuestsInterface>();
		GameCamera.Allow(this, GameCamera.Restrictions.UI, null, null);

		UI.OnThisClosed += OnUIClose;

		QuestsInterface.Show(thisQuests.Orders, false);
	}

	protected override void End ()
	{
		GameCamera.Disallow(this);

		if(UI != null)
		{
			UI.OnThisClosed -= OnUIClose;
		}
	}

	void OnUIClose()
	{
		Complete ();
	}
}
