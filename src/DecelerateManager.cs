/*
 * Keeps a temporary speed factor: Decelerate turns a percentage into a factor clamped to 0..1 and
 * starts a real-time timer, and Update, called regularly, restores the factor to 1 once the
 * duration has elapsed.
 */
using UnityEngine;

internal class DecelerateManager
{
    public float deceFactor { get { return m_deceFactor; } }

    float m_deceFactor = 1;
    float m_deceDuration;
    float m_startTime;
    bool m_update = false;

    public void Decelerate(float value, float duration)
    {
        if (m_update == false || (m_update == true && (Time.realtimeSinceStartup - m_startTime) <= duration))
        {
            // Example: a value of 30 gives 0.7, and anything above 100 clamps to 0.
            m_deceFactor = 1 - value * 0.01f;
            m_deceFactor = m_deceFactor < 0 ? 0 : m_deceFactor;
            m_deceFactor = m_deceFactor > 1 ? 1 : m_deceFactor;
            m_deceDuration = duration;
            m_startTime = Time.realtimeSinceStartup;
            m_update = true;
        }
    }

    public void Update()
    {
        if (m_update == false) { return; }

        if ((Time.realtimeSinceStartup - m_startTime) >= m_deceDuration)
        {
            m_deceFactor = 1;
            m_deceDuration = 0;
            m_update = false;
        }
    }
}
