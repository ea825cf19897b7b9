using System;
using UnityEngine;

/// <summary>
/// Eases a remote player's model to the next server position in the time its action queue gives,
/// or holds it still for a while (ClientStop); calls the finish callback so the queue moves on.
/// </summary>
public class PlayerPosTweener : MonoBehaviour
{
    private Transform m_trans;
    private Vector3 m_targetPos;
    private float m_timeLeft;
    private bool m_tweening;
    private Action m_onFinished;

    void Awake()
    {
        m_trans = transform;
    }

    public void AddOnFinished(Action onFinish)
    {
        m_onFinished = onFinish;
    }

    public void TweenPos(float tweenTime, Vector3 targetPos)
    {
        if (m_trans == null)
        {
            m_trans = transform;
        }
        m_targetPos = targetPos;
        m_timeLeft = tweenTime;
        m_tweening = true;
        if (tweenTime <= 0)
        {
            Finish(true);
        }
    }

    /// <summary>
    /// Stays where it is for time seconds, then finishes as a move would.
    /// </summary>
    public void ClientStop(float time)
    {
        TweenPos(time, m_trans != null ? m_trans.position : transform.position);
    }

    public void Stop()
    {
        m_tweening = false;
        m_timeLeft = 0;
    }

    public bool isTweening
    {
        get { return m_tweening; }
    }

    void OnDisable()
    {
        m_tweening = false;
    }

    void Update()
    {
        if (!m_tweening)
        {
            return;
        }
        float dt = Time.deltaTime;
        if (dt >= m_timeLeft)
        {
            Finish(true);
            return;
        }
        m_trans.position = Vector3.Lerp(m_trans.position, m_targetPos, dt / m_timeLeft);
        m_timeLeft -= dt;
    }

    private void Finish(bool place)
    {
        if (place)
        {
            m_trans.position = m_targetPos;
        }
        m_tweening = false;
        m_timeLeft = 0;
        if (m_onFinished != null)
        {
            m_onFinished();
        }
    }
}
