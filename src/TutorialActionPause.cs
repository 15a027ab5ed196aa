/*
 * A tutorial action named Misc/Pause that overrides nothing from TutorialAction.
 */
using UnityEngine;
using Mimenia.SDK.Tutorial;

public class TutorialActionPause : TutorialAction
{
	public const string Name = "Misc/Pause";
}
