using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Зоны карты и их общие условия открытия (Info). Apply сообщает состояние всех зон разом.
/// </summary>
public class AreaManager : MonoBehaviour
{
    public static AreaManager instance;

    /// <summary>
    /// Raised after all areas are applied (a load, an area unlocked).
    /// </summary>
    public static event Action OnAreasApplied;

    public AreaInfoController Info;
    public List<Area> Areas = new List<Area>();

    public List<Area> AllAreas
    {
        get { return Areas; }
    }

    public List<Area> AreasUnlocked
    {
        get { return Areas.FindAll(a => a.Unlocked); }
    }

    public List<Area> AreasInProgress
    {
        get { return Areas.FindAll(a => !a.Unlocked && a.UnlockFinishTime > 0); }
    }

    public int UnlockedByDefaultCount
    {
        get { return Areas.FindAll(a => a.UnlockedByDefault).Count; }
    }

    /// <summary>
    /// The area of that index, or null.
    /// </summary>
    public Area this[int _index]
    {
        get { return Areas.Find(a => a.Index == _index); }
    }

    private void Awake()
    {
        instance = this;
    }

    public void Apply()
    {
        foreach (Area area in Areas)
        {
            area.Apply();
        }
        OnAreasApplied.Execute();
    }

    /// <summary>
    /// The area that holds the point seen from above, or null.
    /// </summary>
    public static Area FindArea(Vector3 _position)
    {
        return instance.Areas.Find(a => a.ZoneBorder.Contains(new Vector3(_position.x, a.Center.y, _position.z)));
    }

    public static bool GetUnlocked(int _index)
    {
        Area area = instance[_index];
        return area != null && area.Unlocked;
    }
}
