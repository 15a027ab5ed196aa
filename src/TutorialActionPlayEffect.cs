/*
 * Spawns the named effect from the "particles" pool, either at a fixed position or at the first
 * target, and plays it. All of its particle systems are started, and the effect is returned to the
 * pool four seconds later. Begin completes at once in every case; if atTarget is set and there are
 * no targets, nothing plays.
 */
using UnityEngine;
using Mimenia.SDK.Entities;
using Mimenia.SDK.Tutorial;

public class TutorialActionPlayEffect : TutorialAction {
    public const string Name = "Visual/PlayEffect";

    public string EffectName = "Puff";

    [VectorPositioner]
    public Vector3    position;
    public bool       ChangeScale;
    public bool       atTarget = true;
    
    [ConditionVisible("ChangeScale", "true")]
    public Vector3    Scale    = Vector3.one;
    

    protected override string Autoname() {
        return string.Concat("PlayEffect: ", EffectName, atTarget ? " at target" : " at position");
    }

    protected override void Begin() {
        if (!atTarget) {
            PlayEffect(position);
        } else if (Owner.Targets.Count > 0 || Owner.UITargets.Count > 0) {
            Vector3 playPosition;

            // Entity targets take precedence over UI targets. An entity's effect is lifted by half
            // its map height, so a MapSize.y of 2 places it 1 unit above the view position.
            if (Owner.Targets.Count > 0) {
                var target = Owner.Targets[0];
                playPosition = target.ViewObjectWorldPosition +
                               (target.GetData<ComponentMapObjectData>().MapSize.y * 0.5f * Vector3.up);
            } else {
                playPosition = Owner.UITargets[0].transform.position;
            }

            PlayEffect(playPosition);
        }

        Complete();
    }

    private void PlayEffect(Vector3 _position) {
        var pool   = PoolManager.Pools["particles"];
        var effect = pool.Spawn(EffectName);
        effect.transform.position = _position;

        if (ChangeScale) {
            effect.transform.localScale = Scale;
        }

        // Passing true also collects inactive children, so disabled systems play too.
        var particles = effect.GetComponentsInChildren<ParticleSystem>(true);

        foreach (var particle in particles) {
            particle.Play();
        }

        // The four-second return is fixed and does not depend on how long the effect lasts.
        pool.Despawn(effect, 4.0f);
    }
}
