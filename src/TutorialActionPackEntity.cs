/*
 * Turns each entity target back into a finished builder. Its position and serialized state are
 * read and the entity is destroyed. A static builder of the same entity data is then created at
 * that spot, its build timer completed and the saved JSON attached.
 */
using Mimenia.SDK;
using System;
using UnityEngine;
using Mimenia.SDK.Tutorial;
using Mimenia.SDK.Entities;
using Object = UnityEngine.Object;

public class TutorialActionPackEntity : TutorialAction {
    public const string Name = "Entities/Pack";

    protected override void Begin() {
        foreach (var target in Owner.Targets) {
            PackEntity(target);
        }
        Complete();
    }

    void PackEntity(EntityBase _entity) {
        var pos = _entity.ViewObjectWorldPosition;
        var json = _entity.Serialize();
        _entity.Destroy(false, true);

        var newBuilder = EntityBuilder.CreateStatic(_entity.EntityData, pos, false);
        newBuilder.BuildTimerComplete();
        newBuilder.JSONData = json;
    }
}
