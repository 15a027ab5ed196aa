/*
 * Keeps animal entities spread over areas. Once the current player has loaded, it creates Count
 * animals from AreaAnimal at areas that GetLockedAreas returns. Whenever an area's timer begins,
 * it moves that area's animals to another such area. Handlers are attached in Awake and detached
 * in OnDestroy, which also removes every animal of the current player.
 */
using System.Collections.Generic;
using UnityEngine;
using Mimenia.SDK;
using Mimenia.SDK.Entities;

public class EntityAreaAnimalSpawner : MonoBehaviour
{
    public int Count = 3;
    public EntityData AreaAnimal;

    void Awake()
    {
        Player.OnAfterLoaded += StartAnimals;
        Area.OnTimerBegin += MoveAnimals;
    }

    private void OnDestroy()
    {
        Player.OnAfterLoaded -= StartAnimals;
        Area.OnTimerBegin -= MoveAnimals;
        DestroyAnimals();
    }

    /// <summary>
    /// A neighbour of _area that is in the list replaces the random pick, and the first match in
    /// Neighbours order wins; if no area results, every animal is removed instead of moved.
    /// </summary>
    private void MoveAnimals(Area _area)
    {
        List<Area> areas = GetLockedAreas();
        Area freeArea = areas.GetRandom();
        foreach (Area n in _area.Neighbours)
        {
            if (areas.Contains(n))
            {
                freeArea = n;
                break;
            }
        }

        if (freeArea == null)
        {
            DestroyAnimals();
            return;
        }

        foreach (EntityAreaAnimal animal in Player.Current.Entities.GetEntities<EntityAreaAnimal>())
        {
            if (animal.Area == _area)
            {
                animal.ChangeArea(freeArea);
            }
        }
    }

    /// <summary>
    /// The handler's arguments are ignored, and animals are only created while the active player is
    /// the current one.
    /// </summary>
    private void StartAnimals(Player _player, bool _isFirstLoad)
    {
        if (Player.Active.IsCurrent())
        {
            StartAnimals();
        }
    }

    private void StartAnimals()
    {
        List<Area> areas = GetLockedAreas();
        if (areas.Count == 0)
        {
            return;
        }

        // When Count exceeds the areas, the list is refilled after each full pass, so with Count 5
        // and two areas each area gets two animals and one gets a third; the early return above
        // keeps an empty list from ever being drawn from.
        for (int i = 0; i < Count; i++)
        {
            if (areas.Count == 0)
            {
                areas = GetLockedAreas();
            }
            Area area = areas.GetRandom();
            areas.Remove(area);
            // AreaAnimal must create an EntityAreaAnimal, otherwise this cast throws.
            EntityAreaAnimal animal = (EntityAreaAnimal)EntityBase.Create(AreaAnimal, area.Transform.position);
            animal.Area = area;
        }
    }

    private List<Area> GetLockedAreas()
    {
        List<Area> list = new List<Area>(AreaManager.instance.AllAreas.Count);
        foreach (Area area in AreaManager.instance.AllAreas)
        {
            // An area qualifies only when its unlock finish time is not positive and it is enabled
            // for opening.
            if (area.UnlockFinishTime <= 0 && area.EnabledForOpen)
            {
                list.Add(area);
            }
        }

        return list;
    }

    private void DestroyAnimals()
    {
        foreach (EntityAreaAnimal animal in Player.Current.Entities.GetEntities<EntityAreaAnimal>())
        {
            animal.Destroy(false, true);
        }
    }
}
