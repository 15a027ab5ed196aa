/*
 * Teaches collecting from an entity by building a chain of tutorial stages: an arrow over the
 * first entity, a tap dialog, clicking the entity, a swap dialog, selecting the DragItem recipe,
 * an arrow from the UI to the entity, waiting for all windows to close, then jumping back.
 * Completion does not come from the stages but from EntityCollectable.OnCollected firing for one
 * of the owner's targets. OnEnd unsubscribes and hides the floating GUI, bubble dialog and
 * tutorial interface.
 */
using System.Linq;
using Mimenia.SDK;
using Mimenia.SDK.Entities;
using Mimenia.SDK.GUI;
using Mimenia.SDK.Items;
using Mimenia.SDK.Tutorial;
using UnityEngine;

/// <summary>
/// Обучение доп. сбору предмета с клиента
/// </summary>
public class TutorialPrefabCollectEntity : TutorialPrefab
{
    public const string Name = "Entities/EntityCollectable_Collect";

    public ItemData DragItem;

    public StringLocale TextTap;

    public StringLocale TextSwap;

    [CharacterPrefabAttribute]
    public GameObject Speaker;

    protected override void OnBegin()
    {
        base.OnBegin();

        // стадии
        EntityCollectable.OnCollected += CheckComplete;

        TutorialActionArrow arrowEntityStart = AddStage<TutorialActionArrow>(priority: -1);
        arrowEntityStart.ArrowMode = TutorialActionArrow.Mode.FirstEntity;
        arrowEntityStart.Side = Vector3.up;

        // root holds the stage LastStage returns right after the arrow is added; the final GoTo
        // targets it, so the chain repeats until a collection completes the prefab.
        var root = LastStage();

        AddDialog(TextTap, true, UITutorialInterface.TutorialPosition.OverHead, true, Speaker);

        AddStage<TutorialStageClickEntity>(priority: -1);

        AddDialog(TextSwap, true, UITutorialInterface.TutorialPosition.TopRight, true, Speaker);

        // The recipe stage is given DragItem as the item to select.
        AddStage<TutorialActionSelectReceipe>(priority: -1).Data = DragItem;

        AddStage<TutorialActionArrow>(priority: -1).ArrowMode = TutorialActionArrow.Mode.UI2Entity;

        AddStage<TutorialConditionNoWindows>(priority: -1);

        AddStage<TutorialActionGoTo>(priority: -1).Target = root;
    }

    protected override void OnEnd()
    {
        EntityCollectable.OnCollected -= CheckComplete;
        FloatingGUI.Hide(Root);
        BubbleDialog.Hide(Root);
        UITutorialInterface.Hide(true);
    }

    private void CheckComplete(EntityCollectable _entityCollectable)
    {
        // Collections by entities outside Owner.Targets are ignored.
        if (Owner.Targets.Contains(_entityCollectable))
        { Complete(); }
    }
}
