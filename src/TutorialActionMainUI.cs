/*
 * Hides or shows the main UI on behalf of the root tutorial and completes at once. A hide also
 * registers a handler that unhides the UI when the root stops.
 */
using Mimenia.SDK;
using System;
using UnityEngine;
using Mimenia.SDK.Tutorial;
using Mimenia.SDK.Entities;
using Mimenia.SDK.GUI;
using Object = UnityEngine.Object;

public class TutorialActionMainUI : TutorialAction {

    public const string Name = "Windows/ShowHideMainUI";

    public bool Show = false;

    protected override void Begin() {
        // The handler is removed first so that repeated runs never stack it.
        Root.OnStopEvent -= ResetSetHidden;
        if (Show == false) {
            Root.OnStopEvent += ResetSetHidden;
        }
        GUIManager.SetUIHidden(Show == false, Root);
        Complete();
    }

    void ResetSetHidden(ITutorialStageController _tutorialStageController) {
        GUIManager.SetUIHidden(false, _tutorialStageController);
    }
}
