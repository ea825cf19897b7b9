using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A countdown shown as mm:ss in the Text on its object. SetTime starts it from that many seconds;
/// a negative time leaves the text empty, and at zero it stops at 00:00.
/// </summary>
public class TextDownWatch : MonoBehaviour
{
    private Text m_text;
    private float m_fTime = -1f;
    private int m_shownSeconds = int.MinValue;

    public float SetTime
    {
        get { return m_fTime; }
        set
        {
            m_fTime = value;
            Refresh();
        }
    }

    private void Awake()
    {
        m_text = GetComponent<Text>();
    }

    private void Update()
    {
        if (m_fTime > 0f)
        {
            m_fTime = Mathf.Max(0f, m_fTime - Time.deltaTime);
        }
        Refresh();
    }

    private void Refresh()
    {
        if (m_text == null)
        {
            m_text = GetComponent<Text>();
            if (m_text == null)
            {
                return;
            }
        }
        int seconds = m_fTime < 0f ? -1 : Mathf.CeilToInt(m_fTime);
        if (seconds == m_shownSeconds)
        {
            return;
        }
        m_shownSeconds = seconds;
        m_text.text = seconds < 0 ? "" : string.Format("{0:D2}:{1:D2}", seconds / 60, seconds % 60);
    }
}
