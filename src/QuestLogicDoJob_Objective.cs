/*
 * Sets how many actions a quest objective requires, from how many of the player's entities match a
 * category or type plus a random extra between MinAdd and MaxAdd. It saves the count, the progress
 * and any chosen type id in JSON. One of the Generate overloads sets the count first, and
 * Deserialize restores what Serialize wrote.
 */
using System;
using Mimenia.SDK;
using Mimenia.SDK.Entities;
using Pathfinding.Serialization.JsonFx;
using Sirenix.OdinInspector;
using UnityEngine;

[Serializable]
public class QuestLogicDoJob_Objective : Objective
{
    [Tooltip("Минимальное количесто дполнительно требуемых кликов.")]
    public int MinAdd = 1;

    [Tooltip("Максимальное количесто дполнительно требуемых кликов.")]
    public int MaxAdd = 3;

    [Tooltip("Коэффициент, показывающий процент от текущего количества зданий нужного типа с которыми требуется провести действия.Т.е. 1.0 - Это значит, что действие нужно произвести 1.0 * Количество зданий раз.")]
    public float Koef;

    [NonSerialized]
    public int Count = 0;
    [NonSerialized]
    public int Progress = 0;
    [NonSerialized]
    public EntityData EntityType;    

    public void Generate( EntityCategory _category )
	{
		var entities = Player.Current.Entities.GetEntities( _category );
		// Integer Random.Range excludes its upper bound, hence MaxAdd + 1. With 5 entities, Koef
		// 0.5 and an extra of 2, the count is ceil(2.5)+2=5, and Max keeps it at least 1.
		Count = Mathf.Max( 1, Mathf.CeilToInt( entities.Count * Koef ) + UnityEngine.Random.Range( MinAdd, MaxAdd + 1 ) );
    }

    public void Generate( EntityData _type )
    {
	    // A null type leaves both EntityType and Count unchanged.
	    if( _type == null ) return;
	    
        EntityType = _type;

        // When Koef is zero or negative, the entity lookup is skipped and only the random extra
        // counts, still at least 1.
        if( Koef > 0 )
        {
            var entities = Player.Current.Entities.GetEntities( _type );
            Count = Mathf.Max( 1, Mathf.CeilToInt( entities.Count * Koef ) + UnityEngine.Random.Range( MinAdd, MaxAdd + 1 ) );
        }
        else
        {
            Count = Mathf.Max( 1, UnityEngine.Random.Range( MinAdd, MaxAdd + 1 ) );
        }
    }

    public override JsonObject Serialize()
    {
        var json = base.Serialize(); 
        
        json["c"] = Count;
        json["p"] = Progress;
        // The id is written only when a type was chosen, and the category overload never sets one.
        if (EntityType != null)
        {
            json["e"] = EntityType.id;
        }

        return json;
    }

    public override void Deserialize( JsonObject _data )
    {
        base.Deserialize( _data );

        JSONHelper.Get( _data, "c", ref Count );
        JSONHelper.Get( _data, "p", ref Progress );
        // When the "e" key is absent, -1 is used as the lookup index.
        EntityType = EntityDatabase.instance[JSONHelper.Get( _data, "e", -1 )];
    }
}
