// Stand-in for NGUI's TweenAlpha: tweens the alpha of the object's CanvasGroup, UI Graphic or SpriteRenderer from `from` to `to`.
using UnityEngine;
using UnityEngine.UI;

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    CanvasGroup group;
    Graphic graphic;
    SpriteRenderer sprite;
    bool cached;

    /// <summary>
    /// Looks up the CanvasGroup, UI Graphic or SpriteRenderer only once, on first use; NGUI's
    /// TweenAlpha fades a UIRect (widget or panel) instead of these Unity UI components.
    /// </summary>
    void Cache()
    {
        cached = true;
        group = GetComponent<CanvasGroup>();
        if (group == null)
        {
            graphic = GetComponent<Graphic>();
        }
        if (group == null && graphic == null)
        {
            sprite = GetComponent<SpriteRenderer>();
        }
    }

    /// <summary>
    /// The tweened alpha; 1 when the object has nothing to fade.
    /// </summary>
    public float value
    {
        get
        {
            if (!cached)
            {
                Cache();
            }
            if (group != null)
            {
                return group.alpha;
            }
            if (graphic != null)
            {
                return graphic.color.a;
            }
            if (sprite != null)
            {
                return sprite.color.a;
            }
            return 1f;
        }
        set
        {
            if (!cached)
            {
                Cache();
            }
            if (group != null)
            {
                group.alpha = value;
            }
            else if (graphic != null)
            {
                Color c = graphic.color;
                c.a = value;
                graphic.color = c;
            }
            else if (sprite != null)
            {
                Color c = sprite.color;
                c.a = value;
                sprite.color = c;
            }
        }
    }

    protected override void OnUpdate(float _factor, bool _isFinished)
    {
        value = Mathf.Lerp(from, to, _factor);
    }
}
