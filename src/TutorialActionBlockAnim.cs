/*
 * Switches the Animator under each entity target's view object and each UI target on or off
 * according to IsEnabled, then completes at once.
 */
using Mimenia.SDK.Entities;
using Mimenia.SDK.Tutorial;

using UnityEngine;
using UnityEngine.UI;

public class TutorialActionBlockAnim : TutorialAction
{
    public const string Name = "Visual/AllowAnim";

    public bool IsEnabled = true;

    protected override string Autoname()
    {
        return "AllowAnim: " + IsEnabled;
    }

    protected override void Begin()
    {
        foreach(EntityBase target in Owner.Targets)
            PlayOn(target.ViewGameObject);
        foreach(GameObject UITarget in Owner.UITargets)
            PlayOn(UITarget);

        Complete();
    }

    void PlayOn(GameObject _target)
    {
        // Null views are skipped silently rather than logged.
        if(_target == null)
            return;
		
		
		// GetComponentInChildren also checks the object itself and returns the first match, so one
		// animator per target is toggled. A target with none only logs a warning.
		Animator anim = _target.GetComponentInChildren<Animator>();
		if(anim != null)
			anim.enabled = IsEnabled;
		else
		{
			Debug.LogWarning("Object " + _target.name + " does not have MechAnim/Spine animator components!");
		}
    }
}
