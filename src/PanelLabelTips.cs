/*
 * Short-lived label panel. OnShow puts the first parameter string into a text box sized to the
 * text and starts a clock, and Update hides the panel once more than five realtime seconds have
 * passed. AntiAddictionManager pops it with its in-battle message.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelLabelTips : BasePanel
{
    private const float m_showTime = 5f;
    private RectTransform m_image;
    private Text m_text;
    private RectTransform m_textTran;

    private float m_startShowTime;
    private bool m_startUpdate;

    public PanelLabelTips()
    {
        SetPanelPrefabPath("UI/AntiAddiction/PanelLabelTips");
        AddPreLoadRes("UI/AntiAddiction/PanelLabelTips", EResType.UI);
        AddPreLoadRes("Atlas/Battle", EResType.Atlas);
    }

    public override void Init()
    {
        m_image = m_tran.Find("Image").GetComponent<RectTransform>();
        m_text = m_tran.Find("Image/Text").GetComponent<Text>();
        m_textTran = m_text.GetComponent<RectTransform>();
    }

    public override void InitEvent()
    {
    }

    public override void OnBack()
    {
    }

    public override void OnDestroy()
    {
    }

    public override void OnHide()
    {
    }

    public override void OnShow()
    {
        if (!HasParams())
        {
            HidePanel();
        }
        string content = (string)m_params[0];
        m_text.text = content;
        // The width fits the text's preferred width plus 150 of padding; the height is kept.
        m_image.sizeDelta = new Vector2(m_text.preferredWidth + 150, m_image.sizeDelta.y);
        // Realtime is used, so the display time is unaffected by the game's time scale.
        m_startShowTime = Time.realtimeSinceStartup;
        m_startUpdate = true;
    }

    public override void Update()
    {
        if (!m_startUpdate)
        {
            return;
        }
        if (Time.realtimeSinceStartup - m_startShowTime > m_showTime)
        {
            // The flag is cleared before hiding, so Update calls HidePanel only once per showing.
            m_startUpdate = false;
            HidePanel();
        }
    }
}
