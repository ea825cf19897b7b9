using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The countdown on the hall's lottery icon: the time left of the lottery discount event
/// (ConfigEventList line 1661), shown while the event runs and hidden otherwise.
/// </summary>
public class LotteryNewClock
{
    private GameObject m_goTime;
    private Text m_clock;
    private int m_lastShown = -1;

    public void setClockGO(GameObject go)
    {
        Transform time = go.transform.Find("time");
        m_goTime = time != null ? time.gameObject : null;
        Transform clock = go.transform.Find("time/clock");
        m_clock = clock != null ? clock.GetComponent<Text>() : null;
        m_lastShown = -1;
        Update();
    }

    public void Update()
    {
        if (m_clock == null)
        {
            return;
        }
        ConfigEventList config = ConfigManager.GetConfig<ConfigEventList>();
        ConfigEventListLine line = config.GetLine(ConfigEventList.LOTTERY_EVENT_ID);
        int end;
        int rest = -1;
        if (config.IsInLotteryEvent() && line != null && int.TryParse(line.TimeEnd, out end))
        {
            rest = end - TimeUtil.GetNowTimeStamp();
        }
        if (rest == m_lastShown)
        {
            return;
        }
        m_lastShown = rest;
        if (m_goTime != null)
        {
            m_goTime.TrySetActive(rest >= 0);
        }
        m_clock.text = rest >= 0 ? TimeUtil.FormatTime(rest, 0) : "";
    }
}
