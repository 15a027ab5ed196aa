/*
 * Completes when the Target window is open, or when any window opens if Target is unset. Begin
 * checks both the Target instance and any open window of the same type, treating a closing window
 * as not open. Failing that, it waits for the next window of that type to open.
 */
using Mimenia.SDK.GUI;
using Mimenia.SDK.Tutorial;

public class TutorialConditionWindowOpened : TutorialCondition
{
	public const string Name = "Conditions/WindowOpen";
	public WindowBase Target;

	protected override void Begin()
	{
		if (!Target)
		{
			GUIManager.OnWindowOpened += Check;
			return;
		}
		if (Target.IsOpened && !Target.isClosing)
		{
			Complete();
			return;
		}
		WindowBase opened = GUIManager.GetOpened(Target.GetType());
		if ((bool)opened && opened.IsOpened && !opened.isClosing)
		{
			Complete();
		}
		else
		{
			GUIManager.OnWindowOpened += Check;
		}
	}

	protected override void End()
	{
		GUIManager.OnWindowOpened -= Check;
	}

	private void Check(WindowBase _windowBase)
	{
		if (!Target || _windowBase.GetType() == Target.GetType())
		{
			Complete();
		}
	}
}
