/*
 * Supplies unlock terms for zones from an ordered table, picking the entry by how many zones have
 * been opened so far, and spawns a mower entity while a zone's unlock timer runs. Static Area
 * events are subscribed in Awake and removed in OnDestroy. The overridden getters serve price,
 * reward, time and the population requirement from the current entry.
 */
using System;
using System.Collections.Generic;
using Mimenia.SDK;
using Mimenia.SDK.Entities;
using Mimenia.SDK.Tools;
using UnityEngine;

/// <summary>
/// Информация из массива о последовательных зонах
/// </summary>
public class AreaInfoByOrder : AreaInfoController
{
    [TooltipAttribute("Газонокосильщик")]
    [SerializeField] private EntityData mower;
    [TooltipAttribute("Ограждение территории")]
    [SerializeField] private GameObject areaFencePrefab;
    public StringLocale PopulationNeedTag = "population_need";
    public StringLocale LevelNeededTag = "Level_needed";
    [HideInPlay]
    public int AreasUnlocked;
    /// <summary>
    /// The index counts unlocked plus in-progress zones minus those open by default, so default
    /// zones never advance the table; e.g. 5 unlocked, 1 in progress and 2 default gives entry 4.
    /// The getters below check the result for null.
    /// </summary>
    public UnlockInfo CurrentInfo => OrderedInfo.GetClamped(AreaManager.instance.AreasUnlocked.Count + AreaManager.instance.AreasInProgress.Count - AreaManager.instance.UnlockedByDefaultCount);
    public UnlockInfo[] OrderedInfo = new UnlockInfo[1];
    [Serializable]
    public class UnlockInfo
    {
        public int Level;
        public int Population;
        public int UnlockTime;
        public List<Mimenia.SDK.Items.Item> Price = new List<Mimenia.SDK.Items.Item>();
        public List<Mimenia.SDK.Items.Item> Rewards = new List<Mimenia.SDK.Items.Item>();
    }
    public static AreaInfoByOrder Instance;
    private void Awake()
    {
        Area.OnTimerBegin += OnStartMower;
        Area.OnTimerBegin += CreateFence;
        Area.OnTimerEnd += DestroyFence;
        Area.OnGlobalUnlocked += RestoreMower;
    }

    private void OnDestroy()
    {
        Area.OnTimerBegin -= CreateFence;
        Area.OnTimerBegin -= OnStartMower;
        Area.OnTimerEnd -= DestroyFence;
        Area.OnGlobalUnlocked -= RestoreMower;
    }

    private void CreateFence(Area area)
    {
    }

    private void DestroyFence(Area area)
    {
    }

    private void OnStartMower(Area area)
    {
        // The cast assumes the mower data creates an EntityMower. The area link is what
        // RestoreMower searches for.
        var mowerEntity = (EntityMower)EntityBase.Create(mower,area.Transform.position);
        
        mowerEntity.Area = area;
        mowerEntity.ViewObjectCreate();

    }

    /// <summary>
    /// An unlock in progress, restored from the save, gets its mower back.
    /// </summary>
    private void RestoreMower(Area _area, bool _unlocked)
    {
        // Only a zone still locked with a finish time set, that is mid-unlock, needs a mower.
        if (_unlocked || _area.UnlockFinishTime <= 0) return;
        // Zones that already have a mower are skipped, so repeated events spawn no duplicates.
        if (!Player.Current.Entities.GetEntities<EntityMower>().Exists(m => m.Area == _area)) OnStartMower(_area);
    }

    public override string GetAreaUnlockable(Area _area)
    {
        if (CurrentInfo == null) return null;
        // Null means the requirement is met; otherwise a localized message carries the required
        // population.
        if (Population.GetValue() >= CurrentInfo.Population)
        {
            return null;
        }

        return Language.Get(PopulationNeedTag.Tag, CurrentInfo.Population.ToString());
    }

    public override List<Mimenia.SDK.Items.Item> GetAreaPrice(Area _area, List<Mimenia.SDK.Items.Item> _customPrice)
    {
        if (CurrentInfo == null) return new List<Mimenia.SDK.Items.Item>();
        // A non-empty custom list overrides the table. The table's own list is returned, so
        // changing it alters the shared entry.
        return _customPrice.Count > 0 ? _customPrice : CurrentInfo.Price;
    }

    public override List<Mimenia.SDK.Items.Item> GetAreaReward(Area _area, List<Mimenia.SDK.Items.Item> _customReward)
    {
        if (CurrentInfo == null) return new List<Mimenia.SDK.Items.Item>();
        return _customReward.Count > 0 ? _customReward : CurrentInfo.Rewards;
    }

    public override int GetAreaUnlockTime(Area _area, int _customTime)
    {
        if (CurrentInfo == null) return 0;
        return CurrentInfo.UnlockTime;
    }
}
