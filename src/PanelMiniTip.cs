using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The small tip shown while a control with a MiniTipsManager is held down: a name and a
/// description next to the press.
/// </summary>
public class PanelMiniTip : BasePanel
{
    private RectTransform m_frame;
    private Text m_txtName;
    private Text m_txtDesc;

    public PanelMiniTip()
    {
        SetPanelPrefabPath("UI/Common/PanelMiniTip");
        AddPreLoadRes("UI/Common/PanelMiniTip", EResType.UI);
        EnableMouseEvent = false;
    }

    public override void Init()
    {
        m_frame = (RectTransform)m_tran.Find("frame");
        m_txtName = m_tran.Find("frame/name").GetComponent<Text>();
        m_txtDesc = m_tran.Find("frame/desc").GetComponent<Text>();
    }

    public void SetContent(MiniTipsData data, Vector3 worldPos)
    {
        m_txtName.text = data.name ?? "";
        m_txtDesc.text = data.dec ?? "";
        m_txtDesc.gameObject.TrySetActive(!string.IsNullOrEmpty(data.dec));
        m_frame.position = worldPos;
    }

    public override void OnBack()
    {
        HidePanel();
    }
}
