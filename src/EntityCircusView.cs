/*
 * Draws the circus as one box per task slot, plus a lion that is shown only when every task is
 * complete. Awake clones a box under each BoxPositions transform. Init subscribes to the circus
 * events. On generation, boxes take the current tasks in order and any spare slots are cleared.
 * During a task completion, item effects are held between the before and after events, so their
 * visuals can be tied to that task's box before they are released.
 */
using UnityEngine;
using System.Collections;
using Mimenia.SDK.Entities;
using System;
using Mimenia.SDK;
using Mimenia.SDK.Quests;
using System.Collections.Generic;
using Mimenia.SDK.Items;

public class EntityCircusView : MonoBehaviour, IEntityView {

    public EntityCircusBox BoxPrefab;
    public Transform[] BoxPositions;

    [NonSerialized]
    public EntityCircus Owner;
    EntityCircusBox[] boxes;

    public Transform LionPositon;
    public GameObject LionPrefab;
    UnitAppearance lion;

    void Awake() {
        // The prefab is hidden so that only the clones appear. Each clone is also set inactive
        // here.
        BoxPrefab.gameObject.SetActive(false);
        boxes = new EntityCircusBox[BoxPositions.Length];
        for (int i = BoxPositions.Length - 1; i >= 0; i--) {
            EntityCircusBox box = Instantiate(BoxPrefab.gameObject).GetComponent<EntityCircusBox>();
            boxes[i] = box;
            box.transform.SetParent(BoxPositions[i], false);
            box.transform.localPosition = Vector3.zero;
            box.gameObject.SetActive(false);
        }
    }
    public void Init(EntityBase _base, EntityData _data) {
        Owner = _base as EntityCircus;
        if (Owner == null)
            return;
        Owner.OnGenerate += OnGenerate;
        Owner.OnBeforeTaskComplete += StartRecord;
        Owner.OnTaskComplete += PlayRecord;

        // OnGenerate runs immediately so the boxes fill without waiting. It runs again from
        // CreateLion, half a second later, once the lion exists.
        this.CallTimeout(CreateLion, 0.5f);
        OnGenerate(Owner);
    }

    void CreateLion() {
        lion = Instantiate(LionPrefab).GetComponent<UnitAppearance>();
        lion.transform.SetParent(transform);
        lion.transform.position = LionPositon.position;
        RefreshLion();
        OnGenerate(Owner);
    }
    void OnDestroy() {
        if (Owner == null)
            return;
        Owner.OnGenerate -= OnGenerate;
        Owner.OnBeforeTaskComplete -= StartRecord;
        Owner.OnTaskComplete -= PlayRecord;
        Owner = null;
    }

    private void OnGenerate(EntityCircus _entityCircus) {
        int i = 0;
        // The number of tasks must not exceed the number of boxes, or the index overruns the
        // array. For example, with 3 tasks and 5 boxes, boxes 0 to 2 get tasks and boxes 3 and 4
        // are deinitialised.
        foreach (QuestInfo q in _entityCircus.Tasks) {
            boxes[i++].Init(q);
        }
        for (; i < boxes.Length; i++) 
            boxes[i].Deinit();

        RefreshLion();
    }

    void RefreshLion() {
        if (lion == null)
            return;
        bool ready = Owner.IsAllComplete;
        lion.gameObject.SetActive(ready);
        if (lion.gameObject.activeSelf)
        lion.Animator.SetBool("IsReady", ready);
    }

    private void StartRecord(EntityCircus _entityCircus, QuestInfo _questInfo) {
        Owner.Player.Items.EffectDelayBegin();
    }

    void PlayRecord(EntityCircus _entityCircus, QuestInfo _questInfo) {
        PlayerItems.EffectStack stack = Owner.Player.Items.EffectDelayEnd();

        // Finds the box showing the completed quest, so the delayed item effects are given that
        // box as their object.
        EntityCircusBox active = Array.Find(boxes, t => t.Quest == _questInfo);


        if (active != null) {
            active.Init(_questInfo);

            foreach (PlayerItems.OnItemUpdateStack item in stack.Stack) {
                item.Object = active.gameObject;
            }
        }

        // Once all tasks are done, every box is reinitialised with its own quest so its display is
        // refreshed.
        if (Owner.IsAllComplete)
        foreach (EntityCircusBox box in boxes) {
            box.Init(box.Quest);
        }

        RefreshLion();
        if (lion != null && lion.gameObject.activeSelf)
        lion.Animator.SetTrigger("ReadyOnce");
        // The held effects are released only after their object has been reassigned.
        Owner.Player.Items.EffectDelayExecute(stack);

    }

    public void SetBoxVisible(bool _isVisible) {

        foreach (EntityCircusBox box in boxes) {
            box.SetVisible(_isVisible);
        }
    }

    public EntityCircusBox GetBox(int _i) {
        return boxes.Get(_i);
    }
}
