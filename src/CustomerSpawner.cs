/*
 * Keeps a limited pool of customer orders that refills over time and tracks which customer
 * entities currently hold a trade position. An entity spends a pool point through TakePosition and
 * gives the slot back through FreePosition. Each pool change raises OnQuestPoolChanged, which
 * StartCooldown hears; while pool points plus held positions stay below the level-based size, a
 * coroutine adds one point each time Clocks.time reaches questPoolUpdateTime. The spawner also
 * gives new customers their paths, adds missing NPCs and removes extra ones after a player load,
 * and saves the pool under key "cswn", catching up on points earned while away.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Mimenia.SDK;
using Mimenia.SDK.Entities;
using Mimenia.SDK.Tools;
using JetBrains.Annotations;
using Pathfinding;
using Pathfinding.Util;
using UnityEngine;

[ExecuteInEditMode]
public class CustomerSpawner : MonoBehaviour
{
    #region Setup
    /// <summary>
    /// Static, so every spawner shares it; Deserialize writes the field directly so that restoring
    /// a save raises no change event.
    /// </summary>
    static int currentQuestPool = 0;

    public static Action<int> OnQuestPoolChanged;
    /// <summary>
    /// Absolute Clocks time at which the next pool point is restored.
    /// </summary>
    private long questPoolUpdateTime = 0;


    public UnitPath PlayerBase;
    /// <summary>
    /// One entry per customer EntityData; FillData picks the entry whose Unit matches the new
    /// entity.
    /// </summary>
    [SerializeField] List<UnitPathInfo> Pathes;
    /// <summary>
    /// Set only in Awake during play mode; all the static properties below dereference it.
    /// </summary>
    static CustomerSpawner instance;
    /// <summary>
    /// Customers currently holding a position. A held position counts toward the pool size, as
    /// StartCooldown and Serialize show.
    /// </summary>
    public static List<Mimenia.SDK.Entities.EntityBase> ActivePool = new List<Mimenia.SDK.Entities.EntityBase>();
    /// <summary>
    /// Handle of the running CooldownRoutine; null when no routine runs.
    /// </summary>
    Coroutine cooldownRoutine;
    
    [SerializeField, Tooltip("Максимум мобов, которые могут просить товары одновременно")] private byte maxCustomers = 2;
    [SerializeField, ExpressionArgument("L", 1d, "Уровень игрока"), Tooltip("Максимум заказов, которые игрок сможет выполнить подряд")]
    private Expression questPoolSize = new Expression("floor(3 + L*0.1)");

    [SerializeField, ExpressionArgument("L", 1d, "Уровень игрока"), Tooltip("Время в секундах на восстановление одного заказа в пуле")]
    private Expression questPoolCooldown = new Expression("300");

    public static byte MaxCustomers
    {
        get { return instance.maxCustomers; }
    }

    public static int QuestPoolSize
    {
        // With the default expression at level 25: floor(3 + 2.5) = 5 orders.
        get { return instance.questPoolSize.EvaluateToInt(new Expression.Arg("L", Player.Active.level)); }
    }

    public static int QuestPoolCooldown
    {
        get { return instance.questPoolCooldown.EvaluateToInt(new Expression.Arg("L", Player.Active.level)); }
    }

    public static int CurrentQuestPool
    {
        get { return currentQuestPool; }
        set
        {
            if (value == currentQuestPool) return;
            currentQuestPool = value;
            // Raised only on a real change, so setting the same value does not restart the
            // cooldown.
            OnQuestPoolChanged.Execute(value);
        }
    }
    
    /// <summary>Finishing time for quest pool cooldown timer</summary>
    public static long QuestPoolUpdateTime
    {
        // Returns -1 while no cooldown routine is running.
        get { return instance.cooldownRoutine != null ? instance.questPoolUpdateTime : -1; }
    }

    #endregion

    #region Static Access
    public static bool CanTakePosition(EntityBase _object, bool _onlyTradeSpace = false)
    {
        // Needs a pool point, unless only a trade slot is asked for, plus a free slot. Example:
        // maxCustomers 2, one active customer, pool 0 gives false unless _onlyTradeSpace is set.
        return (currentQuestPool > 0 || _onlyTradeSpace) && ActivePool.Count < MaxCustomers && !ActivePool.Contains(_object);
    }

    public static void TakePosition(EntityBase _object, bool _forFree = false)
    {
        // Duplicates and entities of another player are ignored and spend no point. Capacity is
        // not checked here; CanTakePosition holds that check.
        if (ActivePool.Contains(_object) || _object.Player != Player.Active) return;
        ActivePool.Add(_object);
        if (!_forFree)
            CurrentQuestPool--;
    }

    public static bool IsActive(EntityBase _object)
    {
        return ActivePool.Contains(_object);
    }

    public static void FreePosition(EntityBase _object, bool _redeemPoint = false)
    {
        if (ActivePool.Contains(_object))
        {
            ActivePool.Remove(_object);
            // Without redeeming, the event is still raised with the unchanged value, so
            // StartCooldown re-checks now that ActivePool has shrunk and the pool may need to
            // refill.
            if (_redeemPoint) CurrentQuestPool++;
            else OnQuestPoolChanged.Execute(CurrentQuestPool);
        }
    }
    #endregion

    void FillData(EntityBase _entity)
    {
        EntityCustomer mob = _entity as EntityCustomer;
        if (mob == null) return;

        // Matched by EntityData reference; an entity type with no entry gets no path.
        var info = Pathes.Find(t => t.Unit == mob.EntityData);
        if (info == null) return;
        // A set and non-empty CustomQuestPoint replaces PlayerBase as the quest point.
        mob.SetPath(info.CustomQuestPoint != null && !info.CustomQuestPoint.IsEmtpy() ? info.CustomQuestPoint : PlayerBase, info.Path);
    }

    [System.Serializable]
    public class UnitPathInfo
    {
        [Header("NPC")]
        public EntityData Unit;
        [Header("Points")]
        public UnitPath Path;
        [CanBeNull] public UnitPath CustomQuestPoint;

        public UnitPathInfo()
        {
            Path = new UnitPath();
        }
    }


    /// <summary>
    /// Appends an entry with an empty path for each customer-category EntityData that has no entry
    /// yet.
    /// </summary>
    private void AddLackingNPC()
    {
        var lst = EntityDatabase.instance.GetByCategory(EntityCategory.Customer);
        foreach (EntityData customer in lst)
        {
            if (Pathes.Find(t => t.Unit == customer) != null) continue;
            var pi = new UnitPathInfo()
            {
                Unit = customer
            };
            Pathes.Add(pi);
        }
    }

    private void RestoreNPC()
    {
        // Unity null check: a destroyed spawner (its scene gone) still hears Player.OnLoaded.
        if (this == null) return;
        foreach (UnitPathInfo pathInfo in Pathes)
        {
            var entities = Player.Active.Entities.GetEntities(pathInfo.Unit);
            // Exactly one instance per entry is the expected state.
            if (entities.Count == 1) continue;
            if (entities.Count == 0)
            {
                EntityBase restored = EntityBase.Create(pathInfo.Unit, pathInfo.Path.GetRandom().GetRandomPoint(), null, Player.Current.Entities);
                // If the entity is not a customer or its ShowRequired is not unlocked, only its
                // view object is destroyed.
                if (!(restored is EntityCustomer) || !((EntityCustomer)restored).ShowRequired.IsUnlocked()) restored.ViewObjectDestroy();
                Debug.LogWarning("Found missing NPC " + restored.name + ". Restoring.");
            }
            else
            {
                int save = entities.Count;
                // save counts down once per non-default entity and stops at the last one. With
                // three non-default entities, the two at the back are destroyed and index 0 is
                // kept. Default entities are never destroyed and do not count, so [default, A, B]
                // loses A and B.
                for (int i = entities.Count - 1; i >= 0; i--)
                {
                    EntityBase entity = entities[i];
                    if (!entity.IsDefault && --save > 0)
                    {
                        Debug.LogWarning("Removing extra NPC of type "+entity.name);
                        entity.Destroy(false, true);
                    }
                }
            }
        }
    }

    void Awake()
    {
        // In edit mode the component does not become instance and does not subscribe.
        if (!Application.isPlaying) return;
        instance = this;
        OnQuestPoolChanged += StartCooldown;
        
        // Paths are initialised here, before OnEnable subscribes FillData.
        PlayerBase.Init();
        foreach (UnitPathInfo pi in Pathes)
        {
            pi.Path.Init();
            if (pi.CustomQuestPoint != null) pi.CustomQuestPoint.Init();
        }

        Player.OnLoaded += (p, b) => RestoreNPC();
    }

    void OnDestroy()
    {
        // Static: a spawner gone with its scene leaves it.
        OnQuestPoolChanged -= StartCooldown;
    }

    void StartCooldown(int _i)
    {
        // Refills only while the pool plus held positions is below the size. Example: size 4, one
        // active, pool 2 gives 2 < 3, so the cooldown runs.
        if (_i >= QuestPoolSize - ActivePool.Count) return;
        // A deadline still in the future is kept; a new one is set only once the old one has
        // passed.
        if (Clocks.time >= questPoolUpdateTime)
            questPoolUpdateTime = Clocks.time + QuestPoolCooldown;
            
        this.StartCoroutine(CooldownRoutine(), ref cooldownRoutine);
    }

    IEnumerator CooldownRoutine()
    {
        // Waits one frame before it starts polling.
        yield return null;

        // Polls once per second, so a point arrives up to a second after the deadline.
        var waiter = new WaitForSeconds(1f);
        while (Clocks.time < questPoolUpdateTime) yield return waiter;
        
        // Cleared before the increment so that the StartCooldown calls that follow can start a new
        // routine.
        this.cooldownRoutine = null;
        // The increment raises the event. Because the deadline has passed, StartCooldown sets the
        // next one a full cooldown later, and this repeats until the pool is full.
        StartCooldown(++CurrentQuestPool);
    }

    #region Events
    void OnEnable()
    { 
        // Play mode only, as in OnDisable, which would not remove them in edit mode.
        if (!Application.isPlaying) return;

        EntityBase.OnEntityCreate += FillData;
        Mimenia.SDK.Player.OnLevelUp += OnPlayerLeveled;
        
        // Serialize and Deserialize run for the player data under key "cswn".
        PlayerData.SerializationSubscribe("cswn", Serialize, Deserialize, true);
    }

    void OnDisable()
    {
        if (!Application.isPlaying) return;
        
        EntityBase.OnEntityCreate -= FillData;
        Mimenia.SDK.Player.OnLevelUp -= OnPlayerLeveled;
        
        PlayerData.SerializationUnsubscribe("cswn");
    }

    void OnPlayerLeveled(Player _player)
    {
        //One more order appears in quest pool
        if (CurrentQuestPool < QuestPoolSize) CurrentQuestPool++;
        //Order restoration will occure in 1 minute (probably already occured, if so, has no effect)
        if (CurrentQuestPool < QuestPoolSize) questPoolUpdateTime = Math.Min(Clocks.time + 60, questPoolUpdateTime);

        StartCooldown(currentQuestPool);
    }

    JsonObject Serialize(Player _player)
    {
        var js = new JsonObject();
        // "t" is saved only while the deadline is still ahead.
        if (questPoolUpdateTime > Clocks.time) js["t"] = questPoolUpdateTime;
        // Held positions are added back, because Deserialize clears ActivePool and returns those
        // points to the pool.
        js["c"] = CurrentQuestPool + ActivePool.Count;
        return js;
    }

    void Deserialize(Player _player, JsonObject _data)
    {
        ActivePool.Clear();
        // Any running cooldown stops before the timer state is replaced.
        this.StopCoroutine(ref cooldownRoutine);
        int prevMax = QuestPoolSize;
        
        // Clamped to the current size; a missing "c" means a full pool.
        currentQuestPool = Mathf.Min(_data.Get("c", prevMax), prevMax);
        questPoolUpdateTime = _data.Get("t", 0L);
        // Catches up on time spent away. Example: size 5, c 2, t 100, now 750, cooldown 300: 100
        // gives 3 and t 400, 400 gives 4 and t 700, 700 gives 5, and the loop ends. A missing t
        // becomes now plus cooldown, which breaks at once.
        while (CurrentQuestPool < prevMax)
        {
            questPoolUpdateTime = questPoolUpdateTime <= 0 ? Clocks.time + QuestPoolCooldown : questPoolUpdateTime;
            if (Clocks.time > questPoolUpdateTime)
            {
                currentQuestPool++;
                questPoolUpdateTime += QuestPoolCooldown;
            }
            else break;
        }
        StartCooldown(currentQuestPool);
    }
    #endregion
}
