/*
 * Contracts for tutorial stages and their controllers. A stage reports completion and cost. A
 * controller lists its stages, entity and UI targets, and conditions, tracks the current SDK
 * stage, takes stage changes, and raises start and stop events with itself as argument.
 */
using System;
using System.Collections.Generic;
using Mimenia.SDK.Entities;
using UnityEngine;


public interface ITutorialStage {
    bool IsComplete { get; }
    int GetCost();
}


public interface ITutorialStageController {
    void RefreshLinks();
    List<ITutorialStage> GetStages();
    bool IsWeak { get; set; }
    ITutorialStageController Root { get; }

    List<EntityBase> Targets { get; }
    List<GameObject> UITargets { get; }
    List<Func<bool>> Conditions { get; }

    Mimenia.SDK.Tutorial.TutorialStage currentStage { get; }

    void StateChange(Mimenia.SDK.Tutorial.TutorialStage _stage);
    void TryContinue();
    Transform GetNode();
    int GetCost();

    event Action<ITutorialStageController> OnStartEvent;
    event Action<ITutorialStageController> OnStopEvent;
}
