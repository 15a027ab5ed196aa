/*
 * A producer that keeps a job running: it starts one on Start, after loading saved data, and
 * whenever its drops are claimed.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Mimenia.SDK.Entities {

[RequireComponent(typeof(ComponentMapObject))]
public class EntityHouse : EntityProducer {
    protected override void Init() {
        base.Init();

        // Restarting once the drops are claimed lets production loop without player input.
        jobs.OnDropsClaimed += _data => {
            StartJob();
        };
    }

    public override void Start() {
        base.Start();
        StartJob();
    }

    public override void Deserialize(JsonObject _data) {
        base.Deserialize(_data);
        // StartJob runs after base deserialization, so it sees the loaded state.
        StartJob();
    }
}
}
