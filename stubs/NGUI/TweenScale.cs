// Stand-in for NGUI's TweenScale: tweens transform.localScale from `from` to `to`.
using UnityEngine;

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    public Vector3 value
    {
        get { return transform.localScale; }
        set { transform.localScale = value; }
    }

    protected override void OnUpdate(float _factor, bool _isFinished)
    {
        value = from * (1f - _factor) + to * _factor;
    }

    /// <summary>
    /// Tweens the object's scale from its current value to the given one.
    /// </summary>
    public static TweenScale Begin(GameObject _go, float _duration, Vector3 _scale)
    {
        TweenScale comp = Begin<TweenScale>(_go, _duration);
        comp.from = comp.value;
        comp.to = _scale;
        if (_duration <= 0f)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }
        return comp;
    }
}
