/*
 * Spawns customer mobs whose level, quest and building conditions the player meets, at most one
 * per kind until the next cleanup. A spawn pass runs after each load, after each level-up and when
 * the spawner is turned on. Each pass filters the kinds once, then makes one random pick per
 * configured kind, one to four seconds apart. Before a load, or when the spawner is turned off,
 * the pass stops and every created mob is destroyed. Each kind's Existing is also reset so that
 * kind can spawn again.
 */
using Mimenia.SDK.Entities;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;
using Player = Mimenia.SDK.Player;

// ReSharper disable once CheckNamespace
public class CitizenSpawner : MonoBehaviour
{
    /// <summary>
    /// One customer type and what unlocks it. Existing stays null until a mob of this kind is
    /// created, and is null again after a cleanup.
    /// </summary>
    [Serializable]
    public class MobKind
    {
        [DatabaseEntryFilter("Customer")]
        [Tooltip("Тип моба")]
        public EntityData Entity;

        [Tooltip("Уровень игрока, необходимый чтобы данный тип мобов начал появляться")]
        public int Level = 1;

        [Tooltip("Квесты, которые необходимо завершить, чтобы данный тип мобов начал появляться")]
        public QuestData[] NeededQuests;

        [Tooltip("Здания, которые игрок должен иметь на карте прежде чем данный тип мобов появится. Должны быть ВСЕ хотя бы по одному.")]
        public EntityData[] PlayerGot = new EntityData[0];

        [Tooltip("Домашняя точка моба")]
        [VectorPositioner]
        public Vector3 HomePoint;

        [NonSerialized]
        public List<EntityBase> Existing;
    }

    [SerializeField]
    public MobKind[] mobs = new MobKind[0];
    
    public static CitizenSpawner Instance;

    /// <summary>
    /// Every mob this spawner created, across all kinds; CleanupMobs destroys them.
    /// </summary>
    private List<EntityBase> existing = new List<EntityBase>();

    [Tooltip("Сколько максимум моб попросит предметов прежде чем уйдет")]
    public int MaxTaskAsked = 1;

    [Tooltip("Максимальное количество ожидающих мобов")]
    public int MaxAskingMob = 2;

    private bool isEnabled = true;
    public bool IsEnabled
    {
        get { return isEnabled; }
        set
        {
            if (isEnabled == value)
                return;

            isEnabled = value;

            // Off stops the spawn pass and removes all mobs; on starts a pass for the active
            // player.
            if (!isEnabled)
            {
                StopAllCoroutines();
                CleanupMobs();
            }
            else
                DoSpawn( Player.Active );
        }
    }

    private void Awake()
    {
        Instance = this;

        Player.OnAfterLoaded += OnAfterLoaded;
        // A new level can unlock kinds, so each level-up runs another pass.
        Player.OnLevelUp += DoSpawn;
        Player.OnBeforeLoad += OnBeforeLoad;
    }

    // The events are static, so a spawner destroyed with its scene leaves them.
    private void OnDestroy()
    {
        Player.OnAfterLoaded -= OnAfterLoaded;
        Player.OnLevelUp -= DoSpawn;
        Player.OnBeforeLoad -= OnBeforeLoad;
    }

    private void OnAfterLoaded(Player _player, bool _b)
    {
        // The old list was already emptied by the cleanup in OnBeforeLoad.
        existing = new List<EntityBase>();
        DoSpawn(_player);
    }

    private void OnBeforeLoad(Player _player, bool _b)
    {
        CleanupMobs();
    }

    private void CleanupMobs()
    {
        if(loading != null)
        {
            StopCoroutine(loading);
            loading = null;
        }
        // Clearing Existing lets CreateMob spawn each kind again.
        foreach (var mobKind in mobs)
        {
            if (mobKind.Existing != null)
                mobKind.Existing = null;
        }
        foreach (var item in existing)
        {
            item.Destroy(false, true);
        }
        existing.Clear();
    }

    /// <summary>
    /// Picks one kind at random and makes nothing if no kind is picked, if that kind already has a
    /// mob from this spawner, or if the player's entities already hold its entity; so a kind picked
    /// twice in one pass yields one mob.
    /// </summary>
    private void CreateMob(IList<MobKind> _kinds, Player _player)
    {
        var r = _kinds.GetRandom();

        if (r == null)
            return;

        if(r.Existing != null)
            return;

        if (_player.Entities.GetEntities(r.Entity).Count > 0)
            return;

        var instance = EntityBase.Create(r.Entity, r.HomePoint, entities: _player.Entities);

        if (r.Existing == null)
            r.Existing = new List<EntityBase>();

        r.Existing.Add(instance);
        existing.Add(instance);
    }

    /// <summary>
    /// Keeps kinds whose Level the player has reached, whose NeededQuests are all complete, and for
    /// which the player owns at least one of each PlayerGot entity; empty arrays pass. A kind with
    /// Level 3 is dropped for a level-2 player.
    /// </summary>
    private static List<MobKind> FilterMobs(Player _player, MobKind[] _list)
    {
        var list = new List<MobKind>(_list.Length);
        
        foreach (var mobKind in _list)
        {
            if (_player.level < mobKind.Level)
                continue;

            var notQuests = true;

            foreach (var quest in mobKind.NeededQuests)
            {
                if (!_player.Quests.IsComplete(quest))
                {
                    notQuests = false;
                    break;
                }
            }

            if (!notQuests)
                continue;

            bool isGood = true;

            foreach (var entityData in mobKind.PlayerGot)
            {
                if (_player.Entities.GetEntities(entityData).Count == 0)
                    isGood = false;

                if (!isGood)
                    break;
            }

            if (isGood)
                list.Add(mobKind);
        }

        return list;
    }

    private Coroutine loading;
    void DoSpawn(Player _player)
    {
        if (!isEnabled)
            return;

        // A new pass replaces a running one, so only one pass runs at a time.
        if (loading != null)
            StopCoroutine(loading);

        loading = StartCoroutine(MobSpawnRoutine(_player));
    }

    IEnumerator MobSpawnRoutine(Player _player)
    {
        // Conditions are checked once at the start, so changes during a pass count only from the
        // next pass.
        var kndRandom = FilterMobs(_player, mobs);

        yield return new WaitForSeconds(1);

        // There is one pick per configured kind, not per eligible kind; with three kinds, picks
        // come at 1 s and then twice more, 1 to 4 s apart.
        for (int i = 0; i < mobs.Length; i++)
        {
            CreateMob(kndRandom, _player);
            yield return new WaitForSeconds(Random.Range(1f, 4f));
        }

        loading = null;
    }
}
