using System;
using UnityEngine;

/// <summary>
/// Moves this object's position to a point, or to a moving transform, in a set time; calls the finish
/// callback on arrival.
/// </summary>
public class PosTweener : MonoBehaviour
{
    private Transform m_trans;
    private Transform m_target;
    private Vector3 m_targetPos;
    private float m_timeLeft;
    private bool m_finished = true;
    private Action m_onFinished;

    void Awake()
    {
        m_trans = transform;
    }

    /// <summary>
    /// Follows target's position and reaches it when tweenTime is up.
    /// </summary>
    public void TweenPos(float tweenTime, Transform target)
    {
        m_target = target;
        TweenPos(tweenTime, target != null ? target.position : m_trans.position);
    }

    public void TweenPos(float tweenTime, Vector3 targetPos)
    {
        if (m_trans == null)
        {
            m_trans = transform;
        }
        m_targetPos = targetPos;
        m_timeLeft = tweenTime;
        m_finished = false;
        if (tweenTime <= 0)
        {
            Arrive();
        }
    }

    public void AddOnFinished(Action onFinish)
    {
        m_onFinished = onFinish;
    }

    public Action onFinished
    {
        get { return m_onFinished; }
    }

    public bool isFinished
    {
        get { return m_finished; }
    }

    public void Stop()
    {
        m_finished = true;
        m_target = null;
        m_timeLeft = 0;
    }

    void OnDisable()
    {
        Stop();
    }

    void Update()
    {
        if (m_finished)
        {
            return;
        }
        if (m_target != null)
        {
            m_targetPos = m_target.position;
        }
        float dt = Time.deltaTime;
        if (dt >= m_timeLeft)
        {
            Arrive();
            return;
        }
        // The remaining way is covered at the speed that ends it exactly when the time is up.
        m_trans.position = Vector3.Lerp(m_trans.position, m_targetPos, dt / m_timeLeft);
        m_timeLeft -= dt;
    }

    private void Arrive()
    {
        m_trans.position = m_targetPos;
        m_finished = true;
        m_target = null;
        m_timeLeft = 0;
        if (m_onFinished != null)
        {
            m_onFinished();
        }
    }
}
