using UnityEngine;

/// <summary>
/// The hide-and-seek mode's status line over the battle: 1 locked in place, 2 unlocked, 3 back
/// to the own view, 4 watching from the hiding place. The message named msg_TYPE is the one shown,
/// for the given number of seconds.
/// </summary>
class PanelHideMsg : BasePanel
{
    float m_hideTime = -1f;

    public PanelHideMsg()
    {
        m_pixelPrefect = false;
        SetPanelPrefabPath("UI/Battle/PanelHideMsg");
        AddPreLoadRes("UI/Battle/PanelHideMsg", EResType.UI);
    }

    public override void OnShow()
    {
        if (m_params != null && m_params.Length >= 2)
            updateview((int)m_params[0], (int)m_params[1]);
    }

    public override void Update()
    {
        if (m_hideTime >= 0f && Time.realtimeSinceStartup >= m_hideTime)
        {
            m_hideTime = -1f;
            HidePanel();
        }
    }

    public void updateview(int msgType, int seconds)
    {
        for (int i = 0; i < m_tran.childCount; i++)
        {
            Transform msg = m_tran.GetChild(i);
            if (msg.name.StartsWith("msg_"))
                msg.gameObject.TrySetActive(msg.name == "msg_" + msgType);
        }
        m_hideTime = Time.realtimeSinceStartup + seconds;
    }
}
