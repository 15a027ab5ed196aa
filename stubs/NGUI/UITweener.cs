// Stand-in for NGUI's UITweener: eases a factor from 0 to 1 over `duration` after `delay`, frame by frame, and calls onFinished at the end.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Method
    {
        Linear,
        EaseIn,
        EaseOut,
        EaseInOut,
        BounceIn,
        BounceOut,
    }

    public enum Style
    {
        Once,
        Loop,
        PingPong,
    }

    /// <summary>
    /// The tweener whose onFinished is running.
    /// </summary>
    public static UITweener current;

    public Method method = Method.Linear;
    public Style style = Style.Once;
    public bool ignoreTimeScale = true;
    public float delay;
    public float duration = 1f;
    public bool steeperCurves;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    bool mStarted;
    float mStartTime;
    float mDuration;
    float mAmountPerDelta = 1000f;
    float mFactor;

    /// <summary>
    /// Factor change per second: 1 / duration, negative while playing in reverse.
    /// </summary>
    public float amountPerDelta
    {
        get
        {
            if (duration == 0f)
            {
                return 1000f;
            }
            if (mDuration != duration)
            {
                mDuration = duration;
                mAmountPerDelta = Mathf.Abs(1f / duration) * Mathf.Sign(mAmountPerDelta);
            }
            return mAmountPerDelta;
        }
    }

    protected virtual void Start()
    {
        DoUpdate();
    }

    void Update()
    {
        DoUpdate();
    }

    protected virtual void OnDisable()
    {
        mStarted = false;
    }

    void DoUpdate()
    {
        float delta = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        float time = ignoreTimeScale ? Time.unscaledTime : Time.time;

        // The first frame only fixes the start time: the delay counts from here.
        if (!mStarted)
        {
            delta = 0f;
            mStarted = true;
            mStartTime = time + delay;
        }

        if (time < mStartTime)
        {
            return;
        }

        mFactor += duration == 0f ? 1f : amountPerDelta * delta;

        if (style == Style.Loop)
        {
            if (mFactor > 1f)
            {
                mFactor -= Mathf.Floor(mFactor);
            }
        }
        else if (style == Style.PingPong)
        {
            if (mFactor > 1f)
            {
                mFactor = 1f - (mFactor - Mathf.Floor(mFactor));
                mAmountPerDelta = -mAmountPerDelta;
            }
            else if (mFactor < 0f)
            {
                mFactor = -mFactor;
                mFactor -= Mathf.Floor(mFactor);
                mAmountPerDelta = -mAmountPerDelta;
            }
        }

        if (style == Style.Once && (duration == 0f || mFactor > 1f || mFactor < 0f))
        {
            mFactor = Mathf.Clamp01(mFactor);
            Sample(mFactor, true);
            enabled = false;

            if (current != this)
            {
                UITweener before = current;
                current = this;
                // The list is swapped out while it runs, so callbacks may add to a fresh one;
                // the delegates that are not one-shot are kept.
                List<EventDelegate> finished = onFinished;
                onFinished = new List<EventDelegate>();
                EventDelegate.Execute(finished);
                for (int i = 0; i < finished.Count; i++)
                {
                    EventDelegate ed = finished[i];
                    if (ed != null && !ed.oneShot && !onFinished.Contains(ed))
                    {
                        onFinished.Add(ed);
                    }
                }
                current = before;
            }
        }
        else
        {
            Sample(mFactor, false);
        }
    }

    /// <summary>
    /// Applies the easing method to the factor and hands the result to OnUpdate.
    /// </summary>
    public void Sample(float _factor, bool _isFinished)
    {
        float val = Mathf.Clamp01(_factor);

        if (method == Method.EaseIn)
        {
            val = 1f - Mathf.Sin(0.5f * Mathf.PI * (1f - val));
            if (steeperCurves)
            {
                val *= val;
            }
        }
        else if (method == Method.EaseOut)
        {
            val = Mathf.Sin(0.5f * Mathf.PI * val);
            if (steeperCurves)
            {
                val = 1f - val;
                val = 1f - val * val;
            }
        }
        else if (method == Method.EaseInOut)
        {
            const float pi2 = Mathf.PI * 2f;
            val = val - Mathf.Sin(val * pi2) / pi2;
            if (steeperCurves)
            {
                val = val * 2f - 1f;
                float sign = Mathf.Sign(val);
                val = 1f - Mathf.Abs(val);
                val = 1f - val * val;
                val = sign * val * 0.5f + 0.5f;
            }
        }
        else if (method == Method.BounceIn)
        {
            val = BounceLogic(val);
        }
        else if (method == Method.BounceOut)
        {
            val = 1f - BounceLogic(1f - val);
        }

        OnUpdate(val, _isFinished);
    }

    static float BounceLogic(float _val)
    {
        if (_val < 0.363636f)
        {
            _val = 7.5685f * _val * _val;
        }
        else if (_val < 0.727272f)
        {
            _val -= 0.545454f;
            _val = 7.5625f * _val * _val + 0.75f;
        }
        else if (_val < 0.90909f)
        {
            _val -= 0.818181f;
            _val = 7.5625f * _val * _val + 0.9375f;
        }
        else
        {
            _val -= 0.9545454f;
            _val = 7.5625f * _val * _val + 0.984375f;
        }
        return _val;
    }

    public void PlayForward()
    {
        Play(true);
    }

    public void PlayReverse()
    {
        Play(false);
    }

    /// <summary>
    /// Plays towards `to` (forward) or back towards `from`, from the current factor.
    /// </summary>
    public virtual void Play(bool _forward)
    {
        mAmountPerDelta = Mathf.Abs(amountPerDelta);
        if (!_forward)
        {
            mAmountPerDelta = -mAmountPerDelta;
        }
        if (!enabled)
        {
            enabled = true;
            mStarted = false;
        }
        DoUpdate();
    }

    /// <summary>
    /// Puts the value back at the start of the current direction: `from` when playing forward,
    /// `to` when in reverse.
    /// </summary>
    public void ResetToBeginning()
    {
        mStarted = false;
        mFactor = amountPerDelta < 0f ? 1f : 0f;
        Sample(mFactor, false);
    }

    protected abstract void OnUpdate(float _factor, bool _isFinished);

    /// <summary>
    /// Gets or adds the tweener on the object and restarts it from factor 0 towards its end;
    /// onFinished is cleared.
    /// </summary>
    public static T Begin<T>(GameObject _go, float _duration, float _delay = 0f) where T : UITweener
    {
        T comp = _go.GetComponent<T>();
        if (comp == null)
        {
            comp = _go.AddComponent<T>();
        }
        comp.mStarted = false;
        comp.mFactor = 0f;
        comp.duration = _duration;
        comp.mDuration = _duration;
        comp.delay = _delay;
        comp.mAmountPerDelta = _duration > 0f ? Mathf.Abs(1f / _duration) : 1000f;
        comp.style = Style.Once;
        comp.onFinished.Clear();
        comp.enabled = true;
        return comp;
    }
}
