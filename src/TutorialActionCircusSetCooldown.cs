/*
 * A tutorial step that sets the target circus's NextAvailable to the current clock time plus
 * Seconds, which is 60 by default, and then finishes.
 */
using UnityEngine;
using Mimenia.SDK.Tutorial;
using Mimenia.SDK.Tools;

public class TutorialActionCircusSetCooldown : TutorialAction {

    public const string Name = "Behaviour/EntityCircus/SetCooldown";
    public int Seconds = 60;

    protected override void Begin() {
        EntityCircus circus = GetTarget<EntityCircus>();
        if (circus == null) {
            Debug.LogError("No Circus selected");
            Complete();
            return;
        }
        circus.NextAvailable = Clocks.time + Seconds;
        Complete();
    }
}
