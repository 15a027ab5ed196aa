/*
 * Clickable object shown as a sprite icon. OnInit takes the sprite from Info.Icon. Reset prepares
 * a thin box collider, a Billboard and a SpriteRenderer. OnCollected replaces the inherited
 * collection with a faster tween, a puff at 0.08 seconds and a return to the "clickers" pool at
 * 0.1 seconds.
 */
using UnityEngine;

public class ClickerObjectIcon : ClickerObject
{
    [SerializeField] private SpriteRenderer image;
    
    protected override void OnInit()
    {
        base.OnInit();
        image.sprite = Info.Icon;
    }

    protected override void Reset()
    {
        base.Reset();

        // Thin depth of 0.1 suits a flat sprite facing the camera.
        cldr.size = new Vector3(1, 1, 0.1f);
        if (!GetComponentInChildren<Billboard>())
        {
            gameObject.AddComponent<Billboard>();
        }

        image = GetComponentInChildren<SpriteRenderer>() ?? gameObject.AddComponent<SpriteRenderer>();
    }

    protected override void OnCollected()
    {
        IsClickable = false;

        // Negative x scale keeps the icon mirrored during the tween.
        var dir = transform.localScale.x > 0 ? 1 : -1;

        TweenScaleMulti.Begin(gameObject, 0.08f, transform.localScale,
            new Vector3(dir, 1, 1), new Vector3(dir * 1.2f, 0.9f, 1.2f),
            new Vector3(dir * 1.15f, 1.15f, 1.15f), new Vector3(dir * 1.3f, 1.3f, 1.3f));

        this.CallTimeout(   PlayPuff, 0.08f);

        // Unlike the base class, this goes to the pool without an IsSpawned check.
        PoolManager.Pools["clickers"].Despawn(transform, 0.1f);
    }
}
