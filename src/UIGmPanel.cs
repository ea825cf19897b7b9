using UnityEngine;

/// <summary>
/// Debug overlay on the Driver object (debug builds, or "fpsdebugpanel" typed in the battle chat):
/// frame rate, worst frame time, pings and memory, refreshed twice a second.
/// </summary>
public class UIGmPanel : MonoBehaviour
{
    private const float REFRESH_INTERVAL = 0.5f;

    private string m_text = "";
    private float m_nextRefresh;

    void Update()
    {
        if (Time.realtimeSinceStartup < m_nextRefresh)
        {
            return;
        }
        m_nextRefresh = Time.realtimeSinceStartup + REFRESH_INTERVAL;
        m_text = string.Format("FPS:{0} MaxDelay:{1:F0}ms Ping:{2}ms Server:{3}ms Out:{4}ms\n{5}",
            Driver.LastFps, Driver.MaxDelayTime * 1000f, NetLayer.PingTime, NetLayer.PingServerTime, NetLayer.PingOutTime,
            Util.GetMemoryInfo());
    }

    void OnGUI()
    {
        GUI.Label(new Rect(10, 10, 800, 60), m_text);
    }
}
