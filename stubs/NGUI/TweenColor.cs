// Stand-in for NGUI's TweenColor: tweens the color of the object's UI Graphic (else its SpriteRenderer) from `from` to `to`.
using UnityEngine;
using UnityEngine.UI;

public class TweenColor : UITweener
{
    public Color from = Color.white;
    public Color to = Color.white;

    Graphic graphic;
    SpriteRenderer sprite;
    bool cached;

    void Cache()
    {
        cached = true;
        graphic = GetComponent<Graphic>();
        if (graphic == null)
        {
            sprite = GetComponent<SpriteRenderer>();
        }
    }

    /// <summary>
    /// The tweened color; black when the object has nothing coloured.
    /// </summary>
    public Color value
    {
        get
        {
            if (!cached)
            {
                Cache();
            }
            if (graphic != null)
            {
                return graphic.color;
            }
            if (sprite != null)
            {
                return sprite.color;
            }
            return Color.black;
        }
        set
        {
            if (!cached)
            {
                Cache();
            }
            if (graphic != null)
            {
                graphic.color = value;
            }
            else if (sprite != null)
            {
                sprite.color = value;
            }
        }
    }

    protected override void OnUpdate(float _factor, bool _isFinished)
    {
        value = Color.Lerp(from, to, _factor);
    }

    /// <summary>
    /// Tweens the object's color from its current value to the given one.
    /// </summary>
    public static TweenColor Begin(GameObject _go, float _duration, Color _color)
    {
        TweenColor comp = Begin<TweenColor>(_go, _duration);
        comp.from = comp.value;
        comp.to = _color;
        if (_duration <= 0f)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }
        return comp;
    }
}
