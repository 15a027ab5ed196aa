// Stand-in for the Easing class (the curves beside iTween): iTween's ease equations as EaseFunction(start, end, value), value running 0..1.
using UnityEngine;

/// <summary>
/// Maps each listed iTween ease type to a curve taking (start, end, value) and returning a float,
/// and any ease type not listed to Linear, a clamped Mathf.Lerp. Callers pass value from 0 to 1:
/// most curves give start at 0 and end at 1, but Punch gives start at both ends, and Spring and the
/// Back and Elastic curves overshoot between them.
/// </summary>
public static class Easing
{
    public delegate float EaseFunction(float _start, float _end, float _value);

    /// <summary>
    /// The curve of an iTween ease type.
    /// </summary>
    public static EaseFunction Get(iTween.EaseType _type)
    {
        switch (_type)
        {
            case iTween.EaseType.easeInQuad: return EaseInQuad;
            case iTween.EaseType.easeOutQuad: return EaseOutQuad;
            case iTween.EaseType.easeInOutQuad: return EaseInOutQuad;
            case iTween.EaseType.easeInCubic: return EaseInCubic;
            case iTween.EaseType.easeOutCubic: return EaseOutCubic;
            case iTween.EaseType.easeInOutCubic: return EaseInOutCubic;
            case iTween.EaseType.easeInQuart: return EaseInQuart;
            case iTween.EaseType.easeOutQuart: return EaseOutQuart;
            case iTween.EaseType.easeInOutQuart: return EaseInOutQuart;
            case iTween.EaseType.easeInQuint: return EaseInQuint;
            case iTween.EaseType.easeOutQuint: return EaseOutQuint;
            case iTween.EaseType.easeInOutQuint: return EaseInOutQuint;
            case iTween.EaseType.easeInSine: return EaseInSine;
            case iTween.EaseType.easeOutSine: return EaseOutSine;
            case iTween.EaseType.easeInOutSine: return EaseInOutSine;
            case iTween.EaseType.easeInExpo: return EaseInExpo;
            case iTween.EaseType.easeOutExpo: return EaseOutExpo;
            case iTween.EaseType.easeInOutExpo: return EaseInOutExpo;
            case iTween.EaseType.easeInCirc: return EaseInCirc;
            case iTween.EaseType.easeOutCirc: return EaseOutCirc;
            case iTween.EaseType.easeInOutCirc: return EaseInOutCirc;
            case iTween.EaseType.spring: return Spring;
            case iTween.EaseType.easeInBounce: return EaseInBounce;
            case iTween.EaseType.easeOutBounce: return EaseOutBounce;
            case iTween.EaseType.easeInOutBounce: return EaseInOutBounce;
            case iTween.EaseType.easeInBack: return EaseInBack;
            case iTween.EaseType.easeOutBack: return EaseOutBack;
            case iTween.EaseType.easeInOutBack: return EaseInOutBack;
            case iTween.EaseType.easeInElastic: return EaseInElastic;
            case iTween.EaseType.easeOutElastic: return EaseOutElastic;
            case iTween.EaseType.easeInOutElastic: return EaseInOutElastic;
            case iTween.EaseType.punch: return Punch;
            default: return Linear;
        }
    }

    public static float Linear(float _start, float _end, float _value)
    {
        return Mathf.Lerp(_start, _end, _value);
    }

    public static float Spring(float _start, float _end, float _value)
    {
        _value = Mathf.Clamp01(_value);
        _value = (Mathf.Sin(_value * Mathf.PI * (0.2f + 2.5f * _value * _value * _value)) * Mathf.Pow(1f - _value, 2.2f) + _value) * (1f + 1.2f * (1f - _value));
        return _start + (_end - _start) * _value;
    }

    public static float EaseInQuad(float _start, float _end, float _value)
    {
        _end -= _start;
        return _end * _value * _value + _start;
    }

    public static float EaseOutQuad(float _start, float _end, float _value)
    {
        _end -= _start;
        return -_end * _value * (_value - 2f) + _start;
    }

    public static float EaseInOutQuad(float _start, float _end, float _value)
    {
        _value /= 0.5f;
        _end -= _start;
        if (_value < 1f)
        {
            return _end * 0.5f * _value * _value + _start;
        }
        _value--;
        return -_end * 0.5f * (_value * (_value - 2f) - 1f) + _start;
    }

    public static float EaseInCubic(float _start, float _end, float _value)
    {
        _end -= _start;
        return _end * _value * _value * _value + _start;
    }

    public static float EaseOutCubic(float _start, float _end, float _value)
    {
        _value--;
        _end -= _start;
        return _end * (_value * _value * _value + 1f) + _start;
    }

    public static float EaseInOutCubic(float _start, float _end, float _value)
    {
        _value /= 0.5f;
        _end -= _start;
        if (_value < 1f)
        {
            return _end * 0.5f * _value * _value * _value + _start;
        }
        _value -= 2f;
        return _end * 0.5f * (_value * _value * _value + 2f) + _start;
    }

    public static float EaseInQuart(float _start, float _end, float _value)
    {
        _end -= _start;
        return _end * _value * _value * _value * _value + _start;
    }

    public static float EaseOutQuart(float _start, float _end, float _value)
    {
        _value--;
        _end -= _start;
        return -_end * (_value * _value * _value * _value - 1f) + _start;
    }

    public static float EaseInOutQuart(float _start, float _end, float _value)
    {
        _value /= 0.5f;
        _end -= _start;
        if (_value < 1f)
        {
            return _end * 0.5f * _value * _value * _value * _value + _start;
        }
        _value -= 2f;
        return -_end * 0.5f * (_value * _value * _value * _value - 2f) + _start;
    }

    public static float EaseInQuint(float _start, float _end, float _value)
    {
        _end -= _start;
        return _end * _value * _value * _value * _value * _value + _start;
    }

    public static float EaseOutQuint(float _start, float _end, float _value)
    {
        _value--;
        _end -= _start;
        return _end * (_value * _value * _value * _value * _value + 1f) + _start;
    }

    public static float EaseInOutQuint(float _start, float _end, float _value)
    {
        _value /= 0.5f;
        _end -= _start;
        if (_value < 1f)
        {
            return _end * 0.5f * _value * _value * _value * _value * _value + _start;
        }
        _value -= 2f;
        return _end * 0.5f * (_value * _value * _value * _value * _value + 2f) + _start;
    }

    public static float EaseInSine(float _start, float _end, float _value)
    {
        _end -= _start;
        return -_end * Mathf.Cos(_value * (Mathf.PI * 0.5f)) + _end + _start;
    }

    public static float EaseOutSine(float _start, float _end, float _value)
    {
        _end -= _start;
        return _end * Mathf.Sin(_value * (Mathf.PI * 0.5f)) + _start;
    }

    public static float EaseInOutSine(float _start, float _end, float _value)
    {
        _end -= _start;
        return -_end * 0.5f * (Mathf.Cos(Mathf.PI * _value) - 1f) + _start;
    }

    public static float EaseInExpo(float _start, float _end, float _value)
    {
        _end -= _start;
        return _end * Mathf.Pow(2f, 10f * (_value - 1f)) + _start;
    }

    public static float EaseOutExpo(float _start, float _end, float _value)
    {
        _end -= _start;
        return _end * (-Mathf.Pow(2f, -10f * _value) + 1f) + _start;
    }

    public static float EaseInOutExpo(float _start, float _end, float _value)
    {
        _value /= 0.5f;
        _end -= _start;
        if (_value < 1f)
        {
            return _end * 0.5f * Mathf.Pow(2f, 10f * (_value - 1f)) + _start;
        }
        _value--;
        return _end * 0.5f * (-Mathf.Pow(2f, -10f * _value) + 2f) + _start;
    }

    public static float EaseInCirc(float _start, float _end, float _value)
    {
        _end -= _start;
        return -_end * (Mathf.Sqrt(1f - _value * _value) - 1f) + _start;
    }

    public static float EaseOutCirc(float _start, float _end, float _value)
    {
        _value--;
        _end -= _start;
        return _end * Mathf.Sqrt(1f - _value * _value) + _start;
    }

    public static float EaseInOutCirc(float _start, float _end, float _value)
    {
        _value /= 0.5f;
        _end -= _start;
        if (_value < 1f)
        {
            return -_end * 0.5f * (Mathf.Sqrt(1f - _value * _value) - 1f) + _start;
        }
        _value -= 2f;
        return _end * 0.5f * (Mathf.Sqrt(1f - _value * _value) + 1f) + _start;
    }

    public static float EaseInBounce(float _start, float _end, float _value)
    {
        _end -= _start;
        return _end - EaseOutBounce(0f, _end, 1f - _value) + _start;
    }

    public static float EaseOutBounce(float _start, float _end, float _value)
    {
        _end -= _start;
        if (_value < 1f / 2.75f)
        {
            return _end * (7.5625f * _value * _value) + _start;
        }
        if (_value < 2f / 2.75f)
        {
            _value -= 1.5f / 2.75f;
            return _end * (7.5625f * _value * _value + 0.75f) + _start;
        }
        if (_value < 2.5f / 2.75f)
        {
            _value -= 2.25f / 2.75f;
            return _end * (7.5625f * _value * _value + 0.9375f) + _start;
        }
        _value -= 2.625f / 2.75f;
        return _end * (7.5625f * _value * _value + 0.984375f) + _start;
    }

    public static float EaseInOutBounce(float _start, float _end, float _value)
    {
        _end -= _start;
        if (_value < 0.5f)
        {
            return EaseInBounce(0f, _end, _value * 2f) * 0.5f + _start;
        }
        return EaseOutBounce(0f, _end, _value * 2f - 1f) * 0.5f + _end * 0.5f + _start;
    }

    public static float EaseInBack(float _start, float _end, float _value)
    {
        _end -= _start;
        const float s = 1.70158f;
        return _end * _value * _value * ((s + 1f) * _value - s) + _start;
    }

    public static float EaseOutBack(float _start, float _end, float _value)
    {
        const float s = 1.70158f;
        _end -= _start;
        _value -= 1f;
        return _end * (_value * _value * ((s + 1f) * _value + s) + 1f) + _start;
    }

    public static float EaseInOutBack(float _start, float _end, float _value)
    {
        const float s = 1.70158f * 1.525f;
        _end -= _start;
        _value /= 0.5f;
        if (_value < 1f)
        {
            return _end * 0.5f * (_value * _value * ((s + 1f) * _value - s)) + _start;
        }
        _value -= 2f;
        return _end * 0.5f * (_value * _value * ((s + 1f) * _value + s) + 2f) + _start;
    }

    public static float EaseInElastic(float _start, float _end, float _value)
    {
        _end -= _start;
        const float p = 0.3f;
        if (_value == 0f)
        {
            return _start;
        }
        if (_value == 1f)
        {
            return _start + _end;
        }
        float s = p / 4f;
        _value -= 1f;
        return -(_end * Mathf.Pow(2f, 10f * _value) * Mathf.Sin((_value - s) * (2f * Mathf.PI) / p)) + _start;
    }

    public static float EaseOutElastic(float _start, float _end, float _value)
    {
        _end -= _start;
        const float p = 0.3f;
        if (_value == 0f)
        {
            return _start;
        }
        if (_value == 1f)
        {
            return _start + _end;
        }
        float s = p * 0.25f;
        return _end * Mathf.Pow(2f, -10f * _value) * Mathf.Sin((_value - s) * (2f * Mathf.PI) / p) + _end + _start;
    }

    public static float EaseInOutElastic(float _start, float _end, float _value)
    {
        _end -= _start;
        const float p = 0.3f;
        if (_value == 0f)
        {
            return _start;
        }
        _value /= 0.5f;
        if (_value == 2f)
        {
            return _start + _end;
        }
        float s = p / 4f;
        _value -= 1f;
        if (_value < 0f)
        {
            return -0.5f * (_end * Mathf.Pow(2f, 10f * _value) * Mathf.Sin((_value - s) * (2f * Mathf.PI) / p)) + _start;
        }
        return _end * Mathf.Pow(2f, -10f * _value) * Mathf.Sin((_value - s) * (2f * Mathf.PI) / p) * 0.5f + _end + _start;
    }

    /// <summary>
    /// A decaying shake around the start that is back at the start at 0 and 1; the amplitude
    /// is end - start.
    /// </summary>
    public static float Punch(float _start, float _end, float _value)
    {
        if (_value == 0f || _value == 1f)
        {
            return _start;
        }
        const float period = 0.3f;
        return _start + (_end - _start) * Mathf.Pow(2f, -10f * _value) * Mathf.Sin(_value * (2f * Mathf.PI) / period);
    }
}
