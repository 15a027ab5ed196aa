/*
 * Stores and restores zone state inside the player's save. Serialize collects each area's non-null
 * data under "o". Deserialize resets every area with BeforeDeserialize, replays the entries and
 * then calls Apply on the manager. ApplyAreas repeats Apply once the owning player has loaded.
 */
using Mimenia.SDK;
using Mimenia.SDK.Items;
using UnityEngine;

public class AreaSavedata : PlayerStored
{
    public const string NameShort = "zn";
    public const string NameFull = "Zones";

    private void Awake()
    {
       Player.OnAfterLoaded += ApplyAreas;
    }

    private void OnDestroy()
    {
        Player.OnAfterLoaded -= ApplyAreas;
    }

    public override void Deserialize(JsonObject _data)
    {
        foreach (var a in AreaManager.instance.Areas)
        {
            a.BeforeDeserialize();
        }
        var objects = JSONHelper.Get<JsonArray>(_data, "o", null);
        if (objects != null)
        {
            for (var i = objects.Count - 1; i >= 0; --i)
            {
                var o = objects[i] as JsonObject;
                // An entry is either an object with an "i" index or a bare value cast to an index.
                // Anything unreadable becomes -1.
                var index = o != null ? JSONHelper.Get(o, "i", -1) : objects[i].Cast(-1);
                var area = AreaManager.instance[index];
                if (area != null)
                {
                    area.Deserialize(objects[i]);
                    continue;
                }
                // If the index names no area directly, Set(true, false) is applied to every area
                // owned by that index.
                foreach (var a in AreaManager.instance.Areas)
                {
                    if (a.OwnerIndex != index)
                    {
                        continue;
                    }
                    a.Set(true, false);
                }
            }
        }
        AreaManager.instance.Apply();
    }

    public override JsonObject Serialize()
    {
        var objects = new JsonArray();
        JsonObject o;
        foreach (var a in AreaManager.instance.Areas)
        {
            o = a.Serialize();
            if (o != null)
            {
                objects.Add(o);
            }
        }

        // When no area has data, null is returned rather than an empty object.
        if (objects.Count == 0)
        {
            return null;
        }

        o = new JsonObject { ["o"] = objects };
        return o;
    }

    /// <summary>
    /// Применить всю сохраненку
    /// </summary>
    private void ApplyAreas(Player player,bool isFirstLoad)
    {
        // Load events fire for any player; only this component's own player triggers a reapply.
        if (player != Player) return;
        AreaManager.instance.Apply();
       
    }
}
