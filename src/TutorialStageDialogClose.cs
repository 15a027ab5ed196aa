/*
 * Hides dialog bubbles, this root's or all of them when Forced, along with the tutorial window,
 * then completes.
 */
using Mimenia.SDK.Tutorial;

public class TutorialStageDialogClose : TutorialAction
{
	public const string Name = "Windows/DialogClose";
	public const string Description = "Скрывает окно диалогов.";

	[System.NonSerialized]
	public bool Weak;

	public bool Forced = false;

	protected override void Begin()
	{
		BubbleDialog.Hide(Forced ? null : Root);
		// Weak is not serialized, so it is set only from code, and Forced overrides it.
		UITutorialInterface.Hide(Weak && !Forced);

		Complete();
	}
}
