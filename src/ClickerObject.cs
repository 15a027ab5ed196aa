using UnityEngine;

/// <summary>
/// Кликер, появившийся в зоне ClickerArea: после появления тап платит награду его записи, и кликер уходит.
/// </summary>
public class ClickerObject : ClickerObjectBase, IClickable
{
    private ClickerManager.PrefabGroup group;
    private ClickerArea area;

    public ClickerManager.ClickerObjectInfo Info { get; private set; }

    /// <summary>
    /// The box that the clicker was placed in.
    /// </summary>
    public Bounds SpawnArea { get; private set; }

    public void Init(ClickerManager.PrefabGroup _group, ClickerManager.ClickerObjectInfo _info, ClickerArea _area, Bounds _spawnArea)
    {
        group = _group;
        Info = _info;
        area = _area;
        SpawnArea = _spawnArea;
        Init();
    }

    /// <summary>
    /// A tap once the clicker has popped in: the reward, the collect animation, and the zone spawns another.
    /// </summary>
    public void OnTap()
    {
        if (!IsClickable || !area.Owner.DoClick(group, Info, gameObject)) return;
        area.Deactivate(this);
        OnCollected();
        area.Activate(group.Index);
    }
}
