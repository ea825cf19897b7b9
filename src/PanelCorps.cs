using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The player's corps: its name, level, leader, members (with their list) and notice, with the corps lottery and,
/// for the leader, the list of join requests. m_strPosition names a member's rank by member_type.
/// </summary>
public class PanelCorps : BasePanel
{
    public static string[] m_strPosition = { "Глава", "Зам. главы", "Участник" };

    Text m_txtName;
    Text m_txtLevel;
    Text m_txtLeader;
    Text m_txtMember;
    Text m_txtNotice;
    GameObject m_btnApply;
    DataGrid m_memberGrid;

    public PanelCorps()
    {
        SetPanelPrefabPath("UI/Corps/PanelCorps");
        AddPreLoadRes("UI/Corps/PanelCorps", EResType.UI);
        AddPreLoadRes("Atlas/Corps", EResType.Atlas);
    }

    public override void Init()
    {
        m_txtName = m_tran.Find("info/name").GetComponent<Text>();
        m_txtLevel = m_tran.Find("info/level").GetComponent<Text>();
        m_txtLeader = m_tran.Find("info/leader").GetComponent<Text>();
        m_txtMember = m_tran.Find("info/member").GetComponent<Text>();
        m_txtNotice = m_tran.Find("info/notice").GetComponent<Text>();
        m_btnApply = m_tran.Find("btnApply").gameObject;
        m_memberGrid = m_tran.Find("members/content").gameObject.AddComponent<DataGrid>();
        m_memberGrid.SetItemRender(m_tran.Find("members/content/item").gameObject, typeof(ItemCorpsMemberRender));
        m_memberGrid.autoSelectFirst = false;
    }

    public override void InitEvent()
    {
        UGUIClickHandler.Get(m_tran.Find("btnLottery")).onPointerClick += OnClickLottery;
        UGUIClickHandler.Get(m_btnApply).onPointerClick += OnClickApply;
    }

    public override void OnShow()
    {
        // Like the hall, this page asks for the corps match score without being taken into the
        // match room by the reply.
        CorpsDataManager.IsOpenByCorpsPanel = true;
        NetLayer.Send(new tos_corpsmatch_score_info());
        p_corps_data_toc data = CorpsDataManager.m_corpsData;
        m_txtName.text = data.name;
        m_txtLevel.text = data.level.ToString();
        m_txtLeader.text = data.leader_name;
        m_txtMember.text = (data.member_list != null ? data.member_list.Length : 0) + "/" + data.max_member;
        m_txtNotice.text = data.notice;
        m_memberGrid.Data = data.member_list ?? new p_corps_member_toc[0];
        m_btnApply.TrySetActive(CorpsDataManager.IsLeader());
    }

    public override void OnHide()
    {
        CorpsDataManager.IsOpenByCorpsPanel = false;
    }

    public override void OnBack()
    {
        UIManager.ShowPanel<PanelSocity>(null);
    }

    void OnClickLottery(GameObject target, PointerEventData eventData)
    {
        UIManager.ShowPanel<PanelCorpsLottery>();
    }

    void OnClickApply(GameObject target, PointerEventData eventData)
    {
        NetLayer.Send(new tos_corps_apply_list() { page = 1 });
    }

    /// <summary>A member's row: name, rank, level and online state (else the last login), as the legion's rows show them.</summary>
    class ItemCorpsMemberRender : ItemRender
    {
        Text m_txtName;
        Text m_txtPos;
        Text m_txtLvl;
        Text m_txtLastLogin;

        public override void Awake()
        {
            m_txtName = transform.Find("name").GetComponent<Text>();
            m_txtPos = transform.Find("position").GetComponent<Text>();
            m_txtLvl = transform.Find("lvl").GetComponent<Text>();
            m_txtLastLogin = transform.Find("last_login").GetComponent<Text>();
        }

        protected override void OnSetData(object data)
        {
            p_corps_member_toc member = data as p_corps_member_toc;
            m_txtName.text = member.name;
            m_txtPos.text = m_strPosition[member.member_type - 1];
            m_txtLvl.text = string.Format("{0} ур", member.level);
            // A handle of 0 means offline: the row shows the last login.
            m_txtLastLogin.text = member.handle == 0 ? TimeUtil.LastLoginString(member.logout_time) : "В сети";
        }
    }

    /// <summary>
    /// The join requests the leader asked for, shown in the request panel.
    /// </summary>
    static void Toc_corps_apply_list(toc_corps_apply_list proto)
    {
        if (!UIManager.IsOpen<PanelCorps>())
            return;
        List<p_corps_apply_toc> list = new List<p_corps_apply_toc>(proto.list ?? new p_corps_apply_toc[0]);
        UIManager.PopPanel<PanelCorpsApply>(new object[] { list }, true, UIManager.GetPanel<PanelCorps>(), LayerType.POP, 0.75f);
    }
}
