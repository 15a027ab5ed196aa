/*
 * Sets a garbage-clearing target from the current player's clickable garbage entities, and keeps
 * that target and the progress toward it in JSON. GarbageCount and Progress are NonSerialized, so
 * they are saved only under the short keys written by Serialize and read back by Deserialize.
 */
using System;
using Mimenia.SDK;
using Mimenia.SDK.Entities;
using Pathfinding.Serialization.JsonFx;
using Sirenix.OdinInspector;
using UnityEngine;
using System.Linq;

[Serializable]
public class QuestLogicClearGarbage_Objective : Objective {

    [Tooltip("Мимимальное количество мусора, которое требуется расчистить для квеста. Если мусора с учётом коэфициента меньше данного числа - квест пропускается")]
    public int MinAmount = 3;

    [Tooltip("Максимальное количество мусора, которое требуется расчистить для квеста. Если мусора больше данного числа - значение ограничивается до указанного.")]
    public int MaxAmount = 100;

    [Tooltip("Коэффициент, показывающий процент мусора, который необходимо удалить")]
    [Range(0.0f, 1.0f)]
    public float Koef = 0;
    
    [NonSerialized]
    public int GarbageCount = 0;
    [NonSerialized]
    public int Progress = 0;

    public override void OnGenerate()
    {
        int totalGarbage = 0;

        foreach( var ent in Player.Current.Entities.GetEntities() )
        {
            // Only garbage the player can currently click adds to the total.
            if( ent is EntityGarbage &&
                ent.GetData<ComponentMapObjectData>().IsClickable == true )
            {
                totalGarbage++;
            }
        }

        // Moves from MinAmount toward the full count by Koef, then caps the result by MaxAmount
        // and by what exists. With MinAmount 3 and Koef 0.5, 11 garbage gives 3+0.5*8=7, but 1
        // garbage gives 1.
        GarbageCount = Mathf.Min( MaxAmount, Mathf.RoundToInt( MinAmount + Koef * (totalGarbage - MinAmount) ), totalGarbage );
    }

    public override JsonObject Serialize()
    {
        var json = base.Serialize();

        json["p"] = Progress;
        json["t"] = GarbageCount;

        return json;
    }

    public override void Deserialize( JsonObject _data )
    {
        base.Deserialize( _data );

        Progress = JSONHelper.Get( _data, "p", 0 );
        // A missing target falls back to 1, while missing progress falls back to 0.
        GarbageCount = JSONHelper.Get( _data, "t", 1 );
    }
}
