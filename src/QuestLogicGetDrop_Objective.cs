/*
 * Sets a drop-collection goal for an item. Generate merges the drop chances of the player's
 * entities that are priced in basic currency into one probability, then scales it by Koef into the
 * required item count. Target is saved under key "i".
 */
using System;
using Mimenia.SDK;
using Mimenia.SDK.Items;
using JetBrains.Annotations;
using UnityEngine;

[Serializable]
public class QuestLogicGetDrop_Objective : Objective
{
    [UnityEngine.Tooltip("Множитель, из которого высчитывается количество необходимого для сбора дропа.Koef = 23 при шансе дропа 10% будет означать, что игроку нужно собрать 2.3 -> 3 предмета.")]
    public float Koef = 30;

    private Item target;


    /// <summary>
    /// Never null: when unset, the getter lazily fills in one unit of basic currency.
    /// </summary>
    [NotNull]
    public Item Target
    {
        get
        {
            if (target == null)
                target = new Item(ItemDatabase.instance.basicCurrencyId, 1);
            return target;
        }
        set
        {
            target = value;
        }
    }


    public void Generate(ItemData _item)
    {
        if (_item == null)
            return;
        float c = 0;
        int basicCurrencyId = ItemDatabase.instance.basicCurrencyId;


        ToolsDropper.ItemKeys keys = ToolsDropper.GetDropperInfo(_item.id);

        foreach (var i in keys.Info)
        {
            if (EntityHelper.Price(i.Entity).id != basicCurrencyId)
                continue;
            int count = 0;
            foreach (var e in Player.Current.Entities.GetEntities())
            {
                if(e.EntityData == i.Entity)
                    count++;
            }
            // Treats each owned copy as an independent roll. For example, one such entity with
            // chance 0.1 owned twice gives c = 1 - 0.9^2 = 0.19, and with Koef 30 the target is
            // CeilToInt(5.7) = 6.
            c = 1 - (1 - c) * (float) Math.Pow(1 - i.Chance, count);
        }
        Target = new Item(_item, Mathf.CeilToInt(c * Koef));
    }

    

    public override JsonObject Serialize()
    {
        var d = base.Serialize();
        d["i"] = Target.Serialize();
        return d;
    }

    public override void Deserialize(JsonObject _data)
    {
        base.Deserialize(_data);
        Target = new Item(_data.Get<JsonObject>("i", null));
    }
}
