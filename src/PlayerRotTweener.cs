/*
 * Turns the object's yaw toward a target at a constant rate, always the short way round. TweenRot
 * works out the rate from the shortest angle and the given time. Update then steps toward the
 * target each frame, keeping pitch and roll, until it is within 0.01 degrees; disabling the
 * component stops the turn.
 */
using UnityEngine;

/// <summary>
/// Turns a remote player's model to a yaw in a set time, the short way round.
/// </summary>
public class PlayerRotTweener : MonoBehaviour
{
    private Transform m_trans;
    private float m_targetYaw;
    private float m_speed;
    private bool m_turning;

    void Awake()
    {
        m_trans = transform;
    }

    public void TweenRot(float tweenTime, float angleY)
    {
        if (m_trans == null)
        {
            m_trans = transform;
        }
        m_targetYaw = angleY;
        float delta = Mathf.Abs(Mathf.DeltaAngle(m_trans.eulerAngles.y, angleY));
        if (tweenTime <= 0 || delta < 0.01f)
        {
            SetYaw(angleY);
            m_turning = false;
            return;
        }
        // Example: a 90 degree turn over 0.5 s gives 180 degrees per second, so Update moves 3
        // degrees in a 1/60 s frame.
        m_speed = delta / tweenTime;
        m_turning = true;
    }

    void OnDisable()
    {
        m_turning = false;
    }

    void Update()
    {
        if (!m_turning)
        {
            return;
        }
        float yaw = Mathf.MoveTowardsAngle(m_trans.eulerAngles.y, m_targetYaw, m_speed * Time.deltaTime);
        SetYaw(yaw);
        if (Mathf.Abs(Mathf.DeltaAngle(yaw, m_targetYaw)) < 0.01f)
        {
            m_turning = false;
        }
    }

    private void SetYaw(float yaw)
    {
        Vector3 euler = m_trans.eulerAngles;
        m_trans.eulerAngles = new Vector3(euler.x, yaw, euler.z);
    }
}
