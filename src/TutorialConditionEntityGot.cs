/*
 * Completes a tutorial step once the player owns at least Count entities of the Entity kind. Begin
 * counts them right away. If the player has too few, it waits for EntityBuilder.OnGlobalBuilt and
 * recounts after each finished build of that kind. Entities still under construction
 * (EntityBuilder instances) count only when IncludeNotComplete is set.
 */
using System.Linq;
using UnityEngine;
using Mimenia.SDK;
using Mimenia.SDK.Entities;
using Mimenia.SDK.Tutorial;

/// <summary>
/// Срабатывает, когда у игрока в наличии необходимое в него кол-во сущностей
/// </summary>
public class TutorialConditionEntityGot : TutorialCondition
{
    public const string Name = "Conditions/EntityGot";

    public EntityData Entity;

    [Tooltip("Необходимое минимальное количество сущностей данного вида для продолжения. Строящиеся не включены в расчёт")]
    public int Count = 1;

    [Tooltip("Включать ли ещё не достроенные здания в расчёт?")]
    public bool IncludeNotComplete = false;

    protected override void Begin()
    {
        System.Collections.ObjectModel.ReadOnlyCollection<EntityBase> entities = (Player.Current).Entities.GetEntities(Entity);

        int count = 0;
        // Example: three entities of the kind, one of them an EntityBuilder, with Count 3. The
        // count is 2 and the step waits, unless IncludeNotComplete raises the count to 3.
        for (int i = entities.Count - 1; i >= 0; i--)
        {
            if (IncludeNotComplete || !(entities[i] is EntityBuilder))
            {
                ++count;
            }
        }

        if (count >= Count)
        {
            Complete();
            return;
        }

        EntityBuilder.OnGlobalBuilt += OnBuilt;
    }

    protected override void End()
    {
        EntityBuilder.OnGlobalBuilt -= OnBuilt;
    }

    void OnBuilt(EntityBase _entityBase, bool _isBuilt)
    {
        // A finished building of the type completes the step once the player has Count of them.
        if (_isBuilt && _entityBase.EntityData == Entity && (Player.Current).Entities.GetEntities(Entity).Count(_e => IncludeNotComplete || !(_e is EntityBuilder)) >= Count)
        {
            Complete();
        }
    }
}
