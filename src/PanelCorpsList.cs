using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// List of corps to join; PanelCorpsEnter shows it. It asks the server for the first page
/// (toc_corps_get_list) and each row's button asks to join that corps; a player with no corps
/// creates one from here (PanelCorpsCreate).
/// </summary>
public class PanelCorpsList : BasePanel
{
    DataGrid m_grid;

    public PanelCorpsList()
    {
        SetPanelPrefabPath("UI/Corps/PanelCorpsList");
        AddPreLoadRes("UI/Corps/PanelCorpsList", EResType.UI);
    }

    public override void Init()
    {
        m_grid = m_tran.Find("list/content").gameObject.AddComponent<DataGrid>();
        m_grid.SetItemRender(m_tran.Find("list/content/item").gameObject, typeof(ItemCorpsInfo));
        m_grid.autoSelectFirst = false;
        m_grid.useClickEvent = false;
    }

    public override void InitEvent()
    {
        UGUIClickHandler.Get(m_tran.Find("btnCreate")).onPointerClick += (target, data) => UIManager.PopPanel<PanelCorpsCreate>(null, true, this);
    }

    public override void OnShow()
    {
        NetLayer.Send(new tos_corps_get_list() { page = 1 });
    }

    public override void OnBack()
    {
        UIManager.ShowPanel<PanelCorpsEnter>();
    }

    private void Toc_corps_get_list(toc_corps_get_list data)
    {
        m_grid.Data = data.list ?? new p_corps_info_toc[0];
    }

    /// <summary>A corps row: name, level, members and leader, and the button to ask to join.</summary>
    class ItemCorpsInfo : ItemRender
    {
        p_corps_info_toc m_data;
        Text m_txtName;
        Text m_txtLevel;
        Text m_txtMember;
        Text m_txtLeader;

        public override void Awake()
        {
            m_txtName = transform.Find("name").GetComponent<Text>();
            m_txtLevel = transform.Find("level").GetComponent<Text>();
            m_txtMember = transform.Find("member").GetComponent<Text>();
            m_txtLeader = transform.Find("leader").GetComponent<Text>();
            UGUIClickHandler.Get(transform.Find("btnApply")).onPointerClick += OnClickApply;
        }

        protected override void OnSetData(object data)
        {
            m_data = data as p_corps_info_toc;
            if (m_data == null)
                return;
            m_txtName.text = m_data.corps_name;
            m_txtLevel.text = m_data.level.ToString();
            m_txtMember.text = m_data.member_cnt + "/" + m_data.max_member;
            m_txtLeader.text = m_data.leader_name;
        }

        void OnClickApply(GameObject target, PointerEventData eventData)
        {
            if (m_data == null)
                return;
            if (CorpsDataManager.IsJoinCorps())
            {
                TipsManager.Instance.showTips("Сначала покиньте отряд");
                return;
            }
            NetLayer.Send(new tos_corps_apply_enter() { corps_id = m_data.corps_id });
        }
    }
}
