using System;
using UnityEngine;

/// <summary>
/// An effect that ends by itself: after its time-out it calls the completion callback and goes back to
/// the pool. A time-out of -1 is the effect's own length, 0 keeps it until released.
/// </summary>
public class EffectTimeout : Effect
{
    /// <summary>Length used for SetTimeOut(-1) when the effect has no animation to measure.</summary>
    public const float DEFAULT_LENGTH = 2f;

    protected float m_timeOut;
    protected float m_tick;
    private object m_completeParam;
    private Action<object> m_onComplete;

    public float timeOut
    {
        get { return m_timeOut; }
        set { m_timeOut = value; }
    }

    public void SetTimeOut(float time)
    {
        if (time < 0f)
        {
            float length = NaturalLength();
            time = length > 0f ? length : DEFAULT_LENGTH;
        }
        m_timeOut = time;
    }

    public void SetCompleteCallBack(object param, Action<object> callBack)
    {
        m_completeParam = param;
        m_onComplete = callBack;
    }

    public override void Play()
    {
        m_tick = 0f;
        base.Play();
    }

    public override void Release()
    {
        m_onComplete = null;
        m_completeParam = null;
        m_timeOut = 0f;
        base.Release();
    }

    protected override void Update()
    {
        base.Update();
        if (!m_playing || m_timeOut <= 0f)
        {
            return;
        }
        m_tick += Time.deltaTime;
        if (m_tick >= m_timeOut)
        {
            Complete();
        }
    }

    protected void Complete()
    {
        Action<object> callBack = m_onComplete;
        object param = m_completeParam;
        m_onComplete = null;
        m_completeParam = null;
        if (callBack != null)
        {
            callBack(param);
        }
        Release();
    }
}
