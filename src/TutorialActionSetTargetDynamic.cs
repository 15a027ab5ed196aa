/*
 * Searches for DynamicTarget objects registered under TargetName. Entity-backed ones go to
 * Owner.Targets and the rest to Owner.UITargets; an arrow or frame can optionally be shown on the
 * first, and the action then completes. If nothing is found and WaitToAppear is set, the action
 * stays pending. It searches again whenever any DynamicTarget is enabled or a found one is
 * disabled. With AutoUpdate, End keeps these handlers attached until the root stage stops;
 * otherwise End removes them.
 */
using System;
using Mimenia.SDK;
using Mimenia.SDK.Entities;
using Mimenia.SDK.Tutorial;

using System.Collections.Generic;
using System.Linq;


using UnityEngine;

public class TutorialActionSetTargetDynamic : TutorialAction {
    public const string Name = "Targets/SetTargetDynamic";

    public StringHashed TargetName = "testTarget";

    public bool WaitToAppear = true;
    public bool ApplyArrow;
    [ConditionVisible("ApplyArrow", "true")]
    public Vector3 Side = Vector3.zero;
    [ConditionVisible("ApplyArrow", "true")]
    public float ArrowRotation;
    [ConditionVisible("ApplyArrow", "true")]
    public bool UseFrame;

    public bool AutoUpdate;

    private List<DynamicTarget> found;

    protected override void Begin() {
        // Removing the handlers first means a repeated Begin cannot subscribe them twice.
        Root.OnStopEvent           -= TrueEnd;
        DynamicTarget.OnEnabled    -= CheckTargets;
        DynamicTarget.OnDisabled   -= ReCheckTargets;

        Owner.Targets.Clear();
        Owner.UITargets.Clear();

        GameCamera.UpdateRestrictions();

        DynamicTarget.OnEnabled  += CheckTargets;
        DynamicTarget.OnDisabled += ReCheckTargets;

        // Completes at once when the name is empty, when targets are already present, or when
        // waiting is off. Otherwise completion comes from a later event-driven search.
        if (TargetName.Value == string.Empty || CheckTargets() || !WaitToAppear) {
            Complete();
        }
    }

    protected override void End() {
        if (AutoUpdate) {
            // The handlers stay attached past End, so later enable and disable events keep
            // refreshing the targets and the arrow. TrueEnd detaches them when the root stops.
            Root.OnStopEvent += TrueEnd;
        } else {
            DynamicTarget.OnEnabled  -= CheckTargets;
            DynamicTarget.OnDisabled -= ReCheckTargets;
        }
    }

    private void TrueEnd(ITutorialStageController _tutorialStageController) {
        _tutorialStageController.OnStopEvent       -= TrueEnd;
        DynamicTarget.OnEnabled                    -= CheckTargets;
        DynamicTarget.OnDisabled                   -= ReCheckTargets;

        FloatingGUI.Hide(_tutorialStageController);
    }

    private void CheckTargets(DynamicTarget _dynamicTarget) {
        CheckTargets();
    }

    private void ReCheckTargets(DynamicTarget _dynamicTarget) {
        // A disable only triggers a new search if the object was among the last results.
        if (found != null && found.Contains(_dynamicTarget)) {
            CheckTargets();
        }
    }

    private bool CheckTargets() {
        found = DynamicTarget.Find(TargetName);

        // The previous arrow or frame is hidden on every search, even one that finds nothing.
        // After an empty search the target lists keep their earlier contents.
        FloatingGUI.Hide(Root);
        
        if (found != null && found.Count > 0) {
            if (ApplyArrow) {
                var targetObject = found.First();

                if (!UseFrame) {
                    FloatingGUI.ArrowShow(Root, targetObject.transform, Side, ArrowRotation);
                } else {
                    FloatingGUI.FrameShow(Root, targetObject.transform, Side, Vector4.one, ArrowRotation);
                }
            }

            Owner.Targets.Clear();
            Owner.UITargets.Clear();

            foreach (var dynamicTarget in found) {
                // An attached EntityView decides which list an object goes into.
                var view = dynamicTarget.GetComponent<EntityView>();

                if (view != null) {
                    Owner.Targets.Add(view.Entity);
                } else {
                    Owner.UITargets.Add(dynamicTarget.gameObject);
                }
            }
            
            GameCamera.UpdateRestrictions();
            Complete();

            return true;
        }

        return false;
    }    
}
