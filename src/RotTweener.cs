/*
 * Rotates this object's Euler angles to a target over a given time, toward either a fixed set of
 * angles or another transform that may keep moving. The Vector3 overload records, for each axis,
 * the shortest signed angle to cover and a constant speed. Update then adds speed times
 * smoothDeltaTime on each axis, trims the last step so it lands exactly, and fires the single
 * finished callback when all three axes are done. The Transform overload re-aims about once a
 * second and takes the elapsed time off the remaining duration. A zero duration snaps to the
 * target and fires the callback at once.
 */
using UnityEngine;
using System;

public class RotTweener : MonoBehaviour
{
    private const float m_interval = 1f;

    private Transform m_trans;
    private Transform m_target;
    private Action m_onFinished;

    private float m_moveSpeedX;
    private float m_moveSpeedY;
    private float m_moveSpeedZ;
    private float m_targetEulerX;
    private float m_targetEulerY;
    private float m_targetEulerZ;
    private bool m_finishedX = true;
    private bool m_finishedY = true;
    private bool m_finishedZ = true;
    private float m_moveAngleX;
    private float m_moveAngleY;
    private float m_moveAngleZ;

    /// <summary>
    /// 设置一定时间内到达目标欧拉角度
    /// </summary>
    /// <param name="tweenTime">到达时间。秒</param>
    /// <param name="target">目标欧拉角度</param>
    public void TweenRot(float tweenTime, Transform target)
    {
        // An exact zero means snap, and the tracked transform is released so Update stops
        // re-aiming.
        if (tweenTime == 0)
        {
            m_trans.eulerAngles = target.eulerAngles;
            m_target = null;
            m_tweenTime = 0;
            m_finishedX = true;
            m_finishedY = true;
            m_finishedZ = true;
            if (m_onFinished != null)
            {
                m_onFinished();
            }
            return;
        }
        m_tweenTime = tweenTime;
        m_target = target;
        // Only the target's current angles are passed, so later movement of the target is followed
        // only when Update re-aims.
        TweenRot(tweenTime, m_target.eulerAngles);
    }

    /// <summary>
    /// 设置一定时间内到达目标欧拉角度
    /// </summary>
    /// <param name="tweenTime">到达时间。秒</param>
    /// <param name="targetEuler">目标欧拉角度</param>
    public void TweenRot(float tweenTime, Vector3 targetEuler)
    {
        if (tweenTime == 0)
        {
            m_trans.eulerAngles = targetEuler;
            m_finishedX = true;
            m_finishedY = true;
            m_finishedZ = true;
            if (m_onFinished != null)
            {
                m_onFinished();
            }
            return;
        }

        m_finishedX = false;
        m_finishedY = false;
        m_finishedZ = false;
        m_moveAngleX = 0f;
        m_moveAngleY = 0f;
        m_moveAngleZ = 0f;

        // Each axis stores the signed delta rather than the absolute target; a target of 10 from a
        // current 350 gives 20, not -340.
        m_targetEulerX = CaculateAngle(targetEuler.x, m_trans.eulerAngles.x);
        m_targetEulerY = CaculateAngle(targetEuler.y, m_trans.eulerAngles.y);
        m_targetEulerZ = CaculateAngle(targetEuler.z, m_trans.eulerAngles.z);

        // Speeds are constant degrees per second; a 20-degree delta over 0.5 s gives 40 per
        // second.
        m_moveSpeedX = m_targetEulerX / tweenTime;
        m_moveSpeedY = m_targetEulerY / tweenTime;
        m_moveSpeedZ = m_targetEulerZ / tweenTime;
    }

    /// <summary>
    /// 角度计算，计算出小于180度的那个角度
    /// </summary>
    /// <param name="targetEuler"></param>
    /// <param name="orginEuler"></param>
    /// <returns></returns>
    private float CaculateAngle(float targetEuler, float orginEuler)
    {
        float angle = targetEuler - orginEuler;
        // A target of 350 from a current 10 gives 340, which folds to -20, so the turn takes the
        // short way.
        if (angle > 180)
        {
            angle -= 360;
        }
        else if (angle < -180)
        {
            angle += 360;
        }
        return angle;
    }

    public void AddOnFinished(Action onFinish)
    {
        // This replaces any earlier callback; only one is kept.
        m_onFinished = onFinish;
    }

    void Awake()
    {
        m_trans = transform;
    }

    void OnEnable()
    {
        m_trans = transform;
        // Enabling marks an axis unfinished only when it has a stored target, so Update keeps
        // stepping with whatever speeds and targets are stored.
        m_finishedX = m_targetEulerX == 0f;
        m_finishedY = m_targetEulerY == 0f;
        m_finishedZ = m_targetEulerZ == 0f;
    }

    void OnDisable()
    {
        // Stop zeroes the stored targets, so the OnEnable after a disable finds every axis
        // finished.
        Stop();
    }

    public void Stop()
    {
        m_moveSpeedX = 0f;
        m_moveSpeedY = 0f;
        m_moveSpeedZ = 0f;
        m_targetEulerX = 0f;
        m_targetEulerY = 0f;
        m_targetEulerZ = 0f;
        m_moveAngleX = 0f;
        m_moveAngleY = 0f;
        m_moveAngleZ = 0f;
        m_finishedX = true;
        m_finishedY = true;
        m_finishedZ = true;
    }

    public Action onFinished
    {
        get { return m_onFinished; }
    }

    public bool isFinished
    {
        get { return m_finishedX && m_finishedY && m_finishedZ; }
    }

    private float m_tweenTime;
    private float m_tick;

    void Update()
    {
        if (m_target != null)
        {
            //每秒检查一次到达时间
            if ((m_tick += Time.smoothDeltaTime) >= m_interval)
            {
                // The time gathered since the last re-aim comes off the remaining duration; 3 s
                // left with 1.02 s gathered leaves 1.98 s, which is re-aimed from the current
                // angles.
                m_tweenTime -= m_tick;
                m_tick = 0;
                //有盲区时将剩余到达时间设为0
                if (m_tweenTime < 0)
                {
                    m_tweenTime = 0;
                }
                // Re-aiming restarts progress from the current angles. When the remaining time
                // reaches 0, the snap branch runs and tracking ends.
                TweenRot(m_tweenTime, m_target);
                // No stepping happens on a re-aim frame.
                return;
            }
        }

        if (m_finishedX && m_finishedY && m_finishedZ)
        {
            return;
        }

        float moveAngleX = 0;
        float moveAngleY = 0;
        float moveAngleZ = 0;
        if (!m_finishedX)
        {
            moveAngleX = Time.smoothDeltaTime * m_moveSpeedX;
            m_moveAngleX += moveAngleX;
            // Magnitudes are compared so negative turns also finish, and any overshoot is removed
            // from this frame's step: with a target of 20, a step of 6 that brings the total to 24
            // is cut to 2.
            if (Mathf.Abs(m_moveAngleX) >= Mathf.Abs(m_targetEulerX))
            {
                moveAngleX -= m_moveAngleX - m_targetEulerX;
                m_finishedX = true;
            }
        }
        if (!m_finishedY)
        {
            moveAngleY = Time.smoothDeltaTime * m_moveSpeedY;
            m_moveAngleY += moveAngleY;
            if (Mathf.Abs(m_moveAngleY) >= Mathf.Abs(m_targetEulerY))
            {
                moveAngleY -= m_moveAngleY - m_targetEulerY;
                m_finishedY = true;
            }
        }
        if (!m_finishedZ)
        {
            moveAngleZ = Time.smoothDeltaTime * m_moveSpeedZ;
            m_moveAngleZ += moveAngleZ;
            if (Mathf.Abs(m_moveAngleZ) >= Mathf.Abs(m_targetEulerZ))
            {
                moveAngleZ -= m_moveAngleZ - m_targetEulerZ;
                m_finishedZ = true;
            }
        }

        // Steps are added to the current Euler angles, so the tween moves from wherever the object
        // is now, not from a stored start.
        Vector3 targetEuler = m_trans.eulerAngles + new Vector3(moveAngleX, moveAngleY, moveAngleZ);

        m_trans.eulerAngles = targetEuler;
        // The callback runs only on the frame the last axis finishes, because later frames return
        // early above.
        if (m_finishedX && m_finishedY && m_finishedZ && m_onFinished != null)
        {
            m_onFinished();
        }
    }
}
