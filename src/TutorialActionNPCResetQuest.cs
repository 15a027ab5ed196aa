/*
 * Calls GiveQuest with null on each entity target that is an EntityNPC, skipping all other
 * targets, then completes the step immediately.
 */
using Mimenia.SDK;
using System;
using UnityEngine;
using Mimenia.SDK.Tutorial;
using Mimenia.SDK.Entities;
using Mimenia.SDK.GUI;
using Object = UnityEngine.Object;

public class TutorialActionNPCResetQuest : TutorialAction {

    public const string Name = "Misc/NPCResetQuest";

    protected override void Begin() {
        foreach (var target in Owner.Targets) {
            var npc = target as EntityNPC;
            if (npc != null) {
                npc.GiveQuest(null);
            }
        }
        Complete();
    }

}
