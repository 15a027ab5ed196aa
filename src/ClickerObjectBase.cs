/*
 * Base behaviour for clickable world objects. Awake puts the object on the clicker layer and
 * records its scale. Init calls OnInit, which plays a scale tween and turns clicking back on only
 * when the tween finishes. OnCollected plays a squash tween and a puff effect, then returns the
 * object to the "clickers" pool or destroys it. Clickability and the collider's enabled flag are
 * kept in step throughout.
 */
using UnityEngine;

public class ClickerObjectBase : MonoBehaviour
{
    [SerializeField] protected BoxCollider cldr;

    protected Vector3 initialScale = Vector3.one;

    /// <summary>
    /// The setter mirrors the value onto the collider, so a non-clickable object also has no active
    /// collider.
    /// </summary>
    protected bool IsClickable
    {
        get { return isClickable; }
        set
        {
            isClickable = value;

            if (cldr != null)
            {
                cldr.enabled = value;
            }
        }
    }

    private bool isClickable = true;

    protected virtual void Awake()
    {
        gameObject.layer = LayersManager.clickerLayer;
        // The recorded scale is the start value for the OnInit tween, so it must be captured
        // before any tween changes it.
        initialScale = transform.localScale;

        if (cldr != null)
        {
            cldr.enabled = isClickable;
        }
    }

    public virtual void Init()
    {
        OnInit();
    }

    protected virtual void OnInit()
    {
        // Clicking is blocked while the pop-in tween runs; MakeItClickableAgain restores it from
        // the tween's finish callback.
        IsClickable = false;

        var tw = TweenScaleMulti.Begin(gameObject, 0.3f, initialScale, Vector3.zero, Vector3.one * 1.1f,
            Vector3.one);
        tw.onFinished.Add(new EventDelegate(MakeItClickableAgain));
    }

    private void MakeItClickableAgain()
    {
        IsClickable = true;
    }

    protected virtual void OnCollected()
    {
        IsClickable = false;

        // Keeps the sign of the x scale so a mirrored object stays mirrored during the tween, e.g.
        // localScale.x = -2 gives dir = -1.
        var dir = transform.localScale.x > 0 ? 1 : -1;

        TweenScaleMulti.Begin(gameObject, 0.5f, transform.localScale,
            new Vector3(dir, 1, 1), new Vector3(dir * 1.2f, 0.9f, 1.2f),
            new Vector3(dir * 1.15f, 0.95f, 1.15f), new Vector3(dir * 1.1f, 1.1f, 1.1f),
            new Vector3(dir, 1, 1), Vector3.zero);

        // The puff fires as the 0.5 second tween ends, before the 1 second removal below.
        this.CallTimeout(  PlayPuff, 0.5f);

        var spawn = PoolManager.Pools["clickers"];

        // Pooled instances go back to the pool and others are destroyed, both after a 1 second
        // delay.
        if (spawn.IsSpawned(transform))
        {
            spawn.Despawn(transform, 1f);
        }
        else
        {
            Destroy(gameObject, 1f);
        }
    }

    public void Despawn()
    {
        var spawn = PoolManager.Pools["clickers"];

        if (spawn.IsSpawned(transform))
        {
            spawn.Despawn(transform);
        }
        else
        {
            Destroy(gameObject);
        }
    }


    protected void PlayPuff()
    {
        PlayPuff(transform.position);
    }


    /// <summary>
    /// Spawns a named effect from the particle pool at a position, plays every particle system in
    /// it, and despawns the effect once the longest one can have finished.
    /// </summary>
    public static Transform PlayPuff(Vector3 _position, string _effectName = "Puff")
    {
        var spawn = PoolManager.Pools[Hash.poolParticles];

        var effect = spawn.Spawn(_effectName);
        effect.transform.position = _position;

        // Four seconds is the floor; a system with duration 2 and max start lifetime 3 raises it
        // to 5.
        var duration = 4f;
        // The true argument includes inactive child systems.
        var ps = effect.GetComponentsInChildren<ParticleSystem>(true);

        foreach (var p in ps)
        {
            var main = p.main;
            duration = Mathf.Max(duration, main.duration + main.startLifetime.constantMax);
            p.Play();
        }

        spawn.Despawn(effect, duration);
        return effect;
    }

    protected virtual void Reset()
    {
        // Reuses an existing child BoxCollider or adds one, and makes it a trigger.
        cldr = GetComponentInChildren<BoxCollider>() ?? gameObject.AddComponent<BoxCollider>();
        cldr.isTrigger = true;
    }
}
