/*
 * Fills a read-only card of another corps from the toc_corps_view_info passed as the first
 * parameter. The card shows the flag and badge sprites, name, id, level, leader, member count,
 * fighting value and notice. If the parameter is missing or of another type, OnShow returns early,
 * and the texts keep whatever the previous show wrote. The only interaction is the close button.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>Another corps' details; the rank list and PanelLegion open it with the toc_corps_view_info they got.</summary>
public class PanelCorpsView : BasePanel
{
    /// <summary>
    /// The flag and the badge are separate images found directly under the panel root. Each of the
    /// value texts below sits under a node named for its field.
    /// </summary>
    private Image m_imgFlag;
    private Image m_imgBiaozhi;
    private Text m_txtName;
    private Text m_txtId;
    private Text m_txtLevel;
    private Text m_txtLeader;
    private Text m_txtMember;
    private Text m_txtFighting;
    private Text m_txtNotice;

    public PanelCorpsView()
    {
        SetPanelPrefabPath("UI/Corps/PanelCorpsView");
        AddPreLoadRes("UI/Corps/PanelCorpsView", EResType.UI);
        AddPreLoadRes("Atlas/Corps", EResType.Atlas);
    }

    public override void Init()
    {
        m_imgFlag = m_tran.Find("flag").GetComponent<Image>();
        m_imgBiaozhi = m_tran.Find("biaozhi").GetComponent<Image>();
        m_txtName = m_tran.Find("name").GetComponent<Text>();
        m_txtId = m_tran.Find("corps_id/value").GetComponent<Text>();
        m_txtLevel = m_tran.Find("level/value").GetComponent<Text>();
        m_txtLeader = m_tran.Find("leader/value").GetComponent<Text>();
        m_txtMember = m_tran.Find("member/value").GetComponent<Text>();
        m_txtFighting = m_tran.Find("fighting/value").GetComponent<Text>();
        m_txtNotice = m_tran.Find("notice/content").GetComponent<Text>();
    }

    public override void InitEvent()
    {
        UGUIClickHandler.Get(m_tran.Find("close").gameObject).onPointerClick += OnClkClose;
    }

    public override void OnShow()
    {
        if (m_params == null || m_params.Length < 1)
        {
            return;
        }
        // The as cast yields null when the first parameter is of another type; the next check
        // handles that case.
        toc_corps_view_info data = m_params[0] as toc_corps_view_info;
        if (data == null)
        {
            return;
        }
        // Flag and badge sprites are named as in the corps lists: "f<panel>_c<colour>" and "biaozhi_<icon>".
        ExtendFuncHelper.SetSprite(m_imgFlag, ResourceManager.LoadSprite("Corps", "f" + data.logo_pannel + "_c" + data.logo_color));
        ExtendFuncHelper.SetSprite(m_imgBiaozhi, ResourceManager.LoadSprite("Corps", "biaozhi_" + data.logo_icon));
        m_txtName.text = data.name;
        // The id, level and fighting value are numbers and are converted with ToString. Name,
        // leader and notice are assigned as they arrive.
        m_txtId.text = data.corps_id.ToString();
        m_txtLevel.text = data.level.ToString();
        m_txtLeader.text = data.leader_name;
        // Shows the member count as current/max, so 12 members of 30 reads "12/30".
        m_txtMember.text = data.member_cnt + "/" + data.max_member;
        m_txtFighting.text = data.fighting.ToString();
        m_txtNotice.text = data.notice;
    }

    protected void OnClkClose(GameObject target, PointerEventData eventData)
    {
        HidePanel();
    }
}
