/*
 * Edits the legion notice. OnShow fills the input from LegionManager.m_legionData.notice, and save
 * sends tos_legion_update_notice with the typed text. The panel closes when the reply arrives or
 * on close; save alone leaves it open.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>Edits the legion's notice; PanelLegion opens it for the leader and vice leaders.</summary>
public class PanelLegionBulitin : BasePanel
{
    private InputField m_inputNotice;

    public PanelLegionBulitin()
    {
        SetPanelPrefabPath("UI/Legion/PanelLegionBulitin");
        AddPreLoadRes("UI/Legion/PanelLegionBulitin", EResType.UI);
    }

    public override void Init()
    {
        m_inputNotice = m_tran.Find("notice_input").GetComponent<InputField>();
        m_inputNotice.gameObject.AddComponent<InputFieldFix>();
    }

    public override void InitEvent()
    {
        UGUIClickHandler.Get(m_tran.Find("save").gameObject).onPointerClick += OnClkSave;
        UGUIClickHandler.Get(m_tran.Find("close").gameObject).onPointerClick += OnClkClose;
    }

    public override void OnShow()
    {
        // Each show reloads the stored notice, so edits that were never saved are discarded.
        m_inputNotice.text = LegionManager.m_legionData.notice;
    }

    protected void OnClkSave(GameObject target, PointerEventData eventData)
    {
        // The text is sent exactly as typed, empty text included; no length or content check is
        // made here.
        NetLayer.Send(new tos_legion_update_notice { notice = m_inputNotice.text });
    }

    protected void OnClkClose(GameObject target, PointerEventData eventData)
    {
        HidePanel();
    }

    /// <summary>The new notice itself comes with toc_legion_notify_infos.</summary>
    private void Toc_legion_update_notice(toc_legion_update_notice proto)
    {
        HidePanel();
    }
}
