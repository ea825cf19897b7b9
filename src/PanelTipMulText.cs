/*
 * Shows a title and a long text in a frame whose size and anchored position the caller sets
 * through SetContent. The close button and Back both just hide it.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// A box of long text with a title and a close button (rule descriptions), sized and placed by
/// UIManager.ShowTipMulTextPanel.
/// </summary>
public class PanelTipMulText : BasePanel
{
    private RectTransform m_frame;
    private Text m_txtTitle;
    private Text m_txtContent;
    private GameObject m_goClose;

    public PanelTipMulText()
    {
        SetPanelPrefabPath("UI/Common/PanelTipMulText");
        AddPreLoadRes("UI/Common/PanelTipMulText", EResType.UI);
    }

    public override void Init()
    {
        m_frame = (RectTransform)m_tran.Find("frame");
        m_txtTitle = m_tran.Find("frame/title").GetComponent<Text>();
        m_txtContent = m_tran.Find("frame/content/Text").GetComponent<Text>();
        m_goClose = m_tran.Find("frame/btnClose").gameObject;
    }

    public override void InitEvent()
    {
        UGUIClickHandler.Get(m_goClose).onPointerClick += OnClickClose;
    }

    public void SetContent(string msg, string title, float width, float height, Vector2 pos)
    {
        m_txtContent.text = msg ?? "";
        m_txtTitle.text = title ?? "";
        // A null or empty title hides the title object.
        m_txtTitle.gameObject.TrySetActive(!string.IsNullOrEmpty(title));
        // Width and height go to sizeDelta, so their effect depends on the frame's anchors in the
        // prefab; pos is also relative to those anchors.
        m_frame.sizeDelta = new Vector2(width, height);
        m_frame.anchoredPosition = pos;
    }

    public override void OnBack()
    {
        HidePanel();
    }

    private void OnClickClose(GameObject target, PointerEventData eventData)
    {
        HidePanel();
    }
}
