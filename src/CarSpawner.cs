/*
 * Keeps town cars driving between the road and visible targets, capped by a per-level limit.
 * Visibility events fill Targets with views whose category is in PossibleTargets. Each car starts
 * at InPoint or at a road point, drives to the road point nearest a random target and then on to
 * OutPoint. When a car stops, it is despawned and the Respanwer loop is restarted. Every player
 * load rebuilds Existing and restarts the start-up spawn, and turning IsEnabled off despawns every
 * car.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Mimenia.SDK.Entities;
using PathologicalGames;
using UnityEngine;

using Player = Mimenia.SDK.Player;
using RoadPoint = Mimenia.SDK.Road.RoadPoint;
using TheRoad = Mimenia.SDK.Road.TheRoad;

public class CarSpawner : MonoBehaviour
{
    /// <summary>
    /// A player level threshold and the car cap that applies from that level on.
    /// </summary>
    [Serializable]
    private class CarLevelSettings
    {
        public int Level;
        public int MaxUnits;

        public CarLevelSettings(int _level, int _maxUnits)
        {
            Level = _level;
            MaxUnits = _maxUnits;
        }
    }


    public int CommonCount
    {
        get { return Existing.Count; }
    }
    /// <summary>
    /// Walks Settings from the last entry back and returns the cap of the first entry whose Level
    /// the player has reached, so with entries in rising Level order the highest reached threshold
    /// wins; with (1,2),(5,4) a level-3 player gets 2 and a level-7 player gets 4, and below every
    /// threshold the cap is 1.
    /// </summary>
    public int CurrentCount
    {
        get
        {
            for (int i = Settings.Length - 1; i >= 0; i--)
            {
                if (Player.Current.level >= Settings[i].Level)
                {
                    return Settings[i].MaxUnits;
                }
            }
            return 1;
        }
    }

    [SerializeField]
    private CarSpawner.CarLevelSettings[] Settings;

    public int UnitsOnStart = 2;
    public TownUnit[] Cars = new TownUnit[0];

    public EntityCategory[] PossibleTargets = new EntityCategory[0];

    /// <summary>
    /// The live cars; a new list replaces it on each load.
    /// </summary>
    [NonSerialized]
    public List<Unit> Existing;

    #region Points
    [VectorPositioner]
    public Vector3 InPoint;

    [VectorPositioner]
    public Vector3 OutPoint;
    #endregion

    /// <summary>
    /// Visible entities that cars can be sent to; emptied before each load.
    /// </summary>
    [NonSerialized]
    public List<EntityView> Targets = new List<EntityView>();

    public static CarSpawner Instance;

    private bool isEnabled = true;
    public bool IsEnabled
    {
        get { return isEnabled; }
        // Off despawns every car; on restarts both the start-up spawn and the respawn loop.
        set
        {
            if (isEnabled == value)
                return;

            isEnabled = value;

            if (!isEnabled)
                Clear();

            else
            {
                StartCoroutine(InitCarSpawn());
                Respawn();
            }
        }
    }

    private void Awake()
    {
        Instance = this;
        
        Existing = new List<Unit>( CurrentCount );

        EntityBase.OnEntityVisibility += OnVisible;
        Player.OnBeforeLoad += ClearTargets;
        Player.OnAfterLoaded += OnLoad;
    }

    // The events are static, so a spawner destroyed with its scene leaves them.
    private void OnDestroy()
    {
        EntityBase.OnEntityVisibility -= OnVisible;
        Player.OnBeforeLoad -= ClearTargets;
        Player.OnAfterLoaded -= OnLoad;
    }

    private void ClearTargets(Player _player, bool _b)
    {
        Targets.Clear();
    }

    /// <summary>
    /// Tracks only categories listed in PossibleTargets, adding a view when it becomes visible and
    /// removing it when it is hidden.
    /// </summary>
    private void OnVisible(EntityView _entityView, bool _b)
    {
        if (PossibleTargets.IndexOf(_entityView.Entity.EntityData.Category) < 0)
            return;

        if(_b)
            Targets.Add(_entityView);

        else
            Targets.Remove(_entityView);
    }

    private void Clear()
    {
        StopAllCoroutines();
        // StopAllCoroutines also ended Respanwer, so routine is reset to let Respawn start it
        // again.
        routine = null;

        for (int i = Existing.Count - 1; i >= 0 ; i--)
		{
            Despawn(Existing[i]);
        }
        
        // Despawn does not remove entries from Existing, so the list is emptied after the loop.
        Existing.Clear();
    }

    private void OnLoad(Player _player, bool _b)
    {
        Clear();
        Existing = new List<Unit>(CurrentCount + 5);

        // A spawner turned off stays empty until it is turned on again.
        if (!isEnabled)
            return;

        StartCoroutine(InitCarSpawn());
        Respawn();
    }

    /// <summary>
    /// Spawns UnitsOnStart cars at random road points, the first one second after start and the
    /// rest two seconds apart; with 2 that is at 1 s and 3 s. Each car goes through SpawnUnit, so
    /// the cap and the need for a target still apply.
    /// </summary>
    IEnumerator InitCarSpawn()
    {
        var points = TheRoad.Instance.Points.Values.ToArray();
        yield return new WaitForSeconds(1);
        for (int i = UnitsOnStart - 1; i >= 0 ; i--)
        {
            SpawnUnit(points.GetRandom<RoadPoint>().PointToWorld3D);
            yield return new WaitForSeconds(2);
        }
    }

    TownUnit GetRandomPrefab()
    {
        return Cars.GetRandom<TownUnit>();
    }

    private Coroutine routine;
    private void Respawn()
    {
        // routine is null only while no respawn loop runs, which keeps it to one loop; the active
        // check avoids starting a coroutine on an inactive object.
        if (routine == null && gameObject != null && gameObject.activeInHierarchy)
            routine = StartCoroutine(Respanwer());
    }

    void SpawnUnit(Vector3? _position = null)
    {
        // No car is made at the cap or when no target is picked.
        if (CommonCount >= CurrentCount)
            return;

        var target = Targets.GetRandom<EntityView>();

        if (target == null)
            return;

        var prefab = GetRandomPrefab();
        if (prefab != null)
        {
            var inst = Spawn(prefab);

            Existing.Add(inst);

            inst.OnStop += OnStop;

            inst.transform.position = _position.HasValue ? _position.Value : InPoint;
            // The destination is the road point nearest the grid node nearest the target, so the
            // car stops on the road beside it before heading for OutPoint.
            var map = AstarPath.active.astarData.gridGraph;
            var point = map.GetNearest(target.Transform.position);
            var trgP = TheRoad.GetNearestRoadPoint(point.node);
            inst.Move(new Vector3[] { trgP, OutPoint });
        }
    }

    /// <summary>
    /// Adds a car every 20 to 50 seconds until the cap is reached, then clears routine and ends; a
    /// later car stop restarts it through Respawn.
    /// </summary>
    IEnumerator Respanwer()
    {
        yield return new WaitForSeconds(1);
        while (true)
        {
            if(CommonCount >= CurrentCount)
            {
                routine = null;
                yield break;
            }
            
            SpawnUnit();
            yield return new WaitForSeconds(UnityEngine.Random.Range(20f, 50f));
        }
    }

    void OnStop(Unit _townUnit)
    {
        // Unity reports a destroyed spawner as null, so a car that stops after the spawner is gone
        // changes nothing.
        if (this == null)
            return;

        Despawn(_townUnit);

        Existing.Remove(_townUnit);

        if (_townUnit != null)
            Respawn();
    }

    /// <summary>
    /// Takes an instance from the shared "Mobs" pool. On first use it creates the pool, and a
    /// per-prefab pool keyed by prefab name with one preloaded instance; the caller sets the
    /// position.
    /// </summary>
    TownUnit Spawn(TownUnit _prefab)
    {
        SpawnPool pool;

        if (!PoolManager.Pools.TryGetValue("Mobs", out pool))
            pool = PoolManager.Pools.Create("Mobs");

        PrefabPool prefPool;

        if (!pool.prefabPools.TryGetValue(_prefab.name, out prefPool))
        {
            prefPool = new PrefabPool(_prefab.transform){preloadAmount = 1};
            pool.CreatePrefabPool(prefPool);
        }

        var instance = prefPool.SpawnInstance(Vector3.zero, Quaternion.identity);
        var townUnit = instance.GetComponent<TownUnit>();
        townUnit.InitManual();

        return townUnit;
    }

    void Despawn(Unit _instance)
    {
        // The handler is detached first so a pooled instance no longer reaches this spawner; when
        // the pool is absent the object is destroyed instead.
        _instance.OnStop -= OnStop;

        if (PoolManager.Pools.ContainsKey("Mobs"))
            PoolManager.Pools["Mobs"].Despawn(_instance.transform);

        else
            Destroy(_instance.gameObject);
    }
}
