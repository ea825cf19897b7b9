using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shown while the room is being matched, with the time spent so far. m_sid is the session id of
/// a room change made during matching: the room info that answers it starts the match again.
/// </summary>
public class PanelMatchingTips : BasePanel
{
    public static uint m_sid = 0;

    Text m_txtTime;
    float m_startTime;
    int m_shownSeconds = -1;

    public PanelMatchingTips()
    {
        SetPanelPrefabPath("UI/Room/PanelMatchingTips");
        AddPreLoadRes("UI/Room/PanelMatchingTips", EResType.UI);
    }

    public override void Init()
    {
        m_txtTime = m_tran.Find("time").GetComponent<Text>();
    }

    public override void OnShow()
    {
        m_startTime = Time.realtimeSinceStartup;
        m_shownSeconds = -1;
    }

    public override void Update()
    {
        int seconds = (int)(Time.realtimeSinceStartup - m_startTime);
        if (seconds == m_shownSeconds)
            return;
        m_shownSeconds = seconds;
        m_txtTime.text = TimeUtil.FormatTime(seconds, 1);
    }
}
