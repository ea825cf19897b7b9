using UnityEngine;

/// <summary>
/// Keeps a fast body from passing through walls between two physics steps: each step it casts from
/// where the body was to where it is, and a wall in between stops it at the wall. Speed falls by
/// SpeedDecay per second.
/// </summary>
public class PreventPenetrate : MonoBehaviour
{
    public float Speed;
    public float SpeedDecay;

    private Transform m_trans;
    private Rigidbody m_rb;
    private Vector3 m_lastPos;
    private bool m_running;

    void Awake()
    {
        m_trans = transform;
        m_rb = GetComponent<Rigidbody>();
    }

    /// <summary>
    /// Starts watching from the body's present place (after its speed was set).
    /// </summary>
    public void Run()
    {
        if (m_trans == null)
        {
            m_trans = transform;
        }
        if (m_rb == null)
        {
            m_rb = GetComponent<Rigidbody>();
        }
        m_lastPos = m_trans.position;
        m_running = true;
    }

    void OnDisable()
    {
        m_running = false;
    }

    void FixedUpdate()
    {
        if (!m_running)
        {
            return;
        }
        float dt = Time.deltaTime;
        if (SpeedDecay > 0f && Speed > 0f && m_rb != null)
        {
            float newSpeed = Mathf.Max(0f, Speed - SpeedDecay * dt);
            m_rb.velocity = m_rb.velocity * (newSpeed / Speed);
            Speed = newSpeed;
        }

        Vector3 pos = m_trans.position;
        Vector3 step = pos - m_lastPos;
        float length = step.magnitude;
        RaycastHit hit;
        if (length > 0f && Physics.Raycast(m_lastPos, step / length, out hit, length, GameSetting.LAYER_MASK_BUILDING | GameSetting.LAYER_MASK_AIR_WALL))
        {
            m_trans.position = hit.point - step / length * 0.01f;
            if (m_rb != null)
            {
                m_rb.velocity = Vector3.zero;
            }
            Speed = 0f;
        }
        m_lastPos = m_trans.position;
    }
}
