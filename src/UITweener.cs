using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of the UI tweens: plays a factor from 0 to 1 over duration after delay (real time), eased
/// by method, once, looping or ping-ponging, and calls the finish callbacks when a single run ends.
/// </summary>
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

    public Method method = Method.Linear;
    public Style style = Style.Once;
    public float delay;
    public float duration = 1f;
    public bool ignoreTimeScale = true;

    private readonly List<Action> m_onFinished = new List<Action>();
    private float m_factor;
    private float m_direction = 1f;
    private float m_waited;
    private bool m_started;

    public float tweenFactor
    {
        get { return m_factor; }
    }

    public bool isForward
    {
        get { return m_direction > 0f; }
    }

    public void SetOnFinished(Action callBack)
    {
        m_onFinished.Clear();
        AddOnFinished(callBack);
    }

    public void AddOnFinished(Action callBack)
    {
        if (callBack != null)
        {
            m_onFinished.Add(callBack);
        }
    }

    public void RemoveOnFinished(Action callBack)
    {
        m_onFinished.Remove(callBack);
    }

    /// <summary>
    /// Plays toward the end (forward) or back toward the start, from the current factor.
    /// </summary>
    public void Play(bool forward)
    {
        m_direction = forward ? 1f : -1f;
        enabled = true;
        Update();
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
    /// Back to the start of the current direction, waiting for the delay again.
    /// </summary>
    public void ResetToBeginning()
    {
        m_started = false;
        m_waited = 0f;
        m_factor = m_direction > 0f ? 0f : 1f;
        Sample(m_factor, false);
    }

    public void Sample(float factor, bool isFinished)
    {
        OnUpdate(Ease(Mathf.Clamp01(factor)), isFinished);
    }

    private void Restart()
    {
        m_direction = 1f;
        m_onFinished.Clear();
        m_started = false;
        m_waited = 0f;
        m_factor = 0f;
        enabled = true;
    }

    private float Ease(float val)
    {
        switch (method)
        {
            case Method.EaseIn:
                return 1f - Mathf.Sin(0.5f * Mathf.PI * (1f - val));
            case Method.EaseOut:
                return Mathf.Sin(0.5f * Mathf.PI * val);
            case Method.EaseInOut:
                return val - Mathf.Sin(2f * Mathf.PI * val) / (2f * Mathf.PI);
            case Method.BounceIn:
                return 1f - Bounce(1f - val);
            case Method.BounceOut:
                return Bounce(val);
            default:
                return val;
        }
    }

    private static float Bounce(float t)
    {
        if (t < 1f / 2.75f)
        {
            return 7.5625f * t * t;
        }
        if (t < 2f / 2.75f)
        {
            t -= 1.5f / 2.75f;
            return 7.5625f * t * t + 0.75f;
        }
        if (t < 2.5f / 2.75f)
        {
            t -= 2.25f / 2.75f;
            return 7.5625f * t * t + 0.9375f;
        }
        t -= 2.625f / 2.75f;
        return 7.5625f * t * t + 0.984375f;
    }

    protected virtual void Update()
    {
        float delta = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        if (!m_started)
        {
            m_started = true;
            m_waited = 0f;
            delta = 0f;
        }
        if (m_waited < delay)
        {
            m_waited += delta;
            if (m_waited < delay)
            {
                return;
            }
            delta = m_waited - delay;
        }

        float step = duration > 0f ? delta / duration : 1f;
        m_factor += step * m_direction;

        if (style == Style.Loop)
        {
            if (m_factor > 1f)
            {
                m_factor -= Mathf.Floor(m_factor);
            }
            else if (m_factor < 0f)
            {
                m_factor += Mathf.Ceil(-m_factor);
            }
        }
        else if (style == Style.PingPong)
        {
            if (m_factor > 1f)
            {
                m_factor = 1f - (m_factor - Mathf.Floor(m_factor));
                m_direction = -m_direction;
            }
            else if (m_factor < 0f)
            {
                m_factor = -m_factor;
                m_factor -= Mathf.Floor(m_factor);
                m_direction = -m_direction;
            }
        }

        if (style == Style.Once && (m_direction > 0f ? m_factor >= 1f : m_factor <= 0f))
        {
            m_factor = Mathf.Clamp01(m_factor);
            Sample(m_factor, true);
            enabled = false;
            Action[] callBacks = m_onFinished.ToArray();
            for (int i = 0; i < callBacks.Length; i++)
            {
                callBacks[i]();
            }
            return;
        }
        Sample(m_factor, false);
    }

    /// <summary>
    /// Gets or adds the tween on go and sets it to run once, linearly, from the start, with no
    /// delay and no finish callbacks; the caller sets from and to.
    /// </summary>
    protected static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T comp = go.AddMissingComponent<T>();
        comp.duration = duration;
        comp.delay = 0f;
        comp.style = Style.Once;
        comp.method = Method.Linear;
        comp.Restart();
        return comp;
    }

    /// <summary>
    /// Applies the eased factor (0 = from, 1 = to) to the target.
    /// </summary>
    protected abstract void OnUpdate(float factor, bool isFinished);
}
