/*
 * Closes Target if it is open, or every window when Target is unset, then completes at once.
 */
using Mimenia.SDK.GUI;
using UnityEngine;
using Mimenia.SDK.Tutorial;

public class TutorialActionUIClose : TutorialAction
{
	public const string Name = "Windows/CloseWindow";

	public WindowBase Target;

	protected override void Begin()
	{
		if (Target == null)
		{
			GUIManager.Instance.CloseAllWindows(true);
		}
		else if(Target.IsOpened)
			Target.Close();

		Complete();
	}
}
