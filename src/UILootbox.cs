/*
 * Shows loot box rewards in a window and queues each request, so that several boxes play one after
 * another. Show enqueues an element and opens the window either directly or through the GUI
 * manager's window queue. Opening plays the next queued element through an animation coroutine.
 * Closing unblocks the camera, despawns active particles and collects the active element,
 * optionally sending drop effects for its items before running its callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Mimenia.SDK;
using Mimenia.SDK.GUI;
using Mimenia.SDK.Items;
using UnityEngine;


public partial class UILootbox : WindowBase {
    public enum BoxLevel : byte {
        Normal = 0,
        Rare = 1,
        Epic = 2,
        Legendary = 3
    }

    private class QueueElem {
        public BoxLevel Level;
        public IList<Item> ItemList;
        public bool PlayDropEffect;
        public Action OnCollect;

        public QueueElem(BoxLevel _level, IList<Item> _itemList, bool _playDropEffect, Action _onCollect) {
            ItemList = _itemList;
            PlayDropEffect = _playDropEffect;
            OnCollect = _onCollect;
            Level = _level;
        }
    }

    [SerializeField]
    private MobPrefabPool prefabPool;

    [SerializeField]
    private GUIList itemList;

    [SerializeField]
    private AttractedParticles itemEffect;

    [SerializeField]
    private GameObject[] presentTypes = new GameObject[0];

    [SerializeField]
    private ParticleSystem[] playOnPresentSpawn = new ParticleSystem[0];

    [SerializeField]
    private MobPrefabPool[] mobs = new MobPrefabPool[0];

    [SerializeField]
    private string animOnCollect = "Collect";

    /// <summary>
    /// Pending boxes in arrival order; the capacity of 5 only presizes the queue and is not a
    /// limit.
    /// </summary>
    private readonly Queue<QueueElem> showQueue = new Queue<QueueElem>(5);
    private List<AttractedParticles> activeParticles = new List<AttractedParticles>();
    private bool goNext;
    private QueueElem activeElem;

    /// <summary>
    /// The window opens only when something is queued, which PlayNext relies on, since
    /// Queue.Dequeue throws on an empty queue.
    /// </summary>
    protected override bool TryOpen() {
        return showQueue.Count > 0;
    }

    public static void Show(IList<Item> _items, BoxLevel _level = BoxLevel.Normal, bool _inQueue = false, bool _playDropEffect = true, Action _onCollected = null) {
        UILootbox _this = GetElement<UILootbox>();
        _this.showQueue.Enqueue(new QueueElem(_level, _items, _playDropEffect, _onCollected));
        // If the window is already open, the new element just waits in the queue.
        if (!_this.IsOpened) {
            if (_inQueue)
                GUIManager.Instance.OpenWindowQueued<UILootbox>();
            else
                _this.Open();
        }
    }

    public override void OnOpen() {
        base.OnOpen();
        PlayNext();
    }

    public override void OnClose() {
        base.OnClose();
        GameCamera.Unblock(this);
        ClearParticles();
        CollectActive();
    }

    public void GoNext() {
        goNext = true;
    }

    private void PlayNext() {
        // Stops any running animation before starting the next element, so routines started here
        // never overlap.
        StopAllCoroutines();
        StartCoroutine(animationRoutine(showQueue.Dequeue()));
    }

    private void ClearParticles() {
        foreach (AttractedParticles particle in activeParticles) particle.Despawn();
        activeParticles.Clear();
    }

    private void CollectActive() {
        // Returns early when nothing is active, so a repeated close collects nothing twice.
        if (activeElem == null) return;
        if (activeElem.PlayDropEffect) {
            PlayerItems.EffectStack _stack = new PlayerItems.EffectStack();
            // Walks the items from last to first and pairs each one with the GUI item at the same
            // index; with 3 items the indices are 2, 1, 0.
            for (int _counter = activeElem.ItemList.Count - 1; _counter >= 0; _counter--) {
                Item _effect = activeElem.ItemList[_counter];
                GUIItem _item = itemList.GetItem(_counter);
                _stack.Stack.Add(new PlayerItems.OnItemUpdateStack(_effect.id, (int)_effect.Count, _item.gameObject, DisplayType.Drop));
            }

            Player.Current.Items.EffectDelayExecute(_stack);
        }

        // Clearing activeElem after its callback keeps a later close from collecting the same
        // element again.
        activeElem.OnCollect.Execute();
        activeElem = null;
    }

    /// <summary>
    /// Spawns a copy of itemEffect from the "particles" pool at the given position with no
    /// rotation.
    /// </summary>
    private AttractedParticles SpawnParticle(Vector3 _position) => PoolManager.Pools["particles"].Spawn(itemEffect.transform, _position, Quaternion.identity).GetComponent<AttractedParticles>();
}
