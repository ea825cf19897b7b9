using UnityEngine;

/// <summary>
/// Turns the aim finger's drag into look rotation, averaged over the last few moves so the view does
/// not jitter; a drag over the whole screen height turns DEGREES_PER_SCREEN times the sensitivity.
/// </summary>
public class TouchRotationSmooth
{
    public const float DEGREES_PER_SCREEN = 120f;
    public const int SMOOTH_MOVES = 3;

    private readonly Vector2[] m_deltas = new Vector2[SMOOTH_MOVES];
    private int m_count;
    private int m_next;
    private Vector2 m_lastPos;

    public float PitchAdd { get; private set; }
    public float YawAdd { get; private set; }

    public void TouchBegan(Vector2 position)
    {
        m_lastPos = position;
        m_count = 0;
        m_next = 0;
        PitchAdd = 0f;
        YawAdd = 0f;
    }

    public void TouchMove(MyTouch touch, float sensitivity)
    {
        Vector2 delta = touch.position - m_lastPos;
        m_lastPos = touch.position;
        m_deltas[m_next] = delta;
        m_next = (m_next + 1) % SMOOTH_MOVES;
        m_count = Mathf.Min(m_count + 1, SMOOTH_MOVES);

        Vector2 sum = Vector2.zero;
        for (int i = 0; i < m_count; i++)
        {
            sum += m_deltas[i];
        }
        Vector2 average = sum / m_count;
        float degreesPerPixel = DEGREES_PER_SCREEN / Mathf.Max(1, Screen.height) * sensitivity;
        // Dragging up looks up, which is a negative pitch.
        PitchAdd = -average.y * degreesPerPixel;
        YawAdd = average.x * degreesPerPixel;
    }
}
