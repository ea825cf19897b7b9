/*
 * Fills a read-only view of another legion from the toc_legion_view_info passed as the first
 * param, and lets the player apply to join it. OnShow keeps the proto in m_data, because the apply
 * button needs its legion_id. If the param is of another type, m_data becomes null, the texts stay
 * as they were and apply sends nothing.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>Another legion's details; PanelLegion opens it with the toc_legion_view_info it got. Apply asks to join.</summary>
public class PanelLegionView : BasePanel
{
    private toc_legion_view_info m_data;
    private Text m_txtName;
    private Image m_imgBadge;
    private Text m_txtId;
    private Text m_txtLeader;
    private Text m_txtLvl;
    private Text m_txtActiveness;
    private Text m_txtCapacity;
    private Text m_txtNotice;
    private DataGrid m_corpsDataGrid;

    public PanelLegionView()
    {
        SetPanelPrefabPath("UI/Legion/PanelLegionView");
        AddPreLoadRes("UI/Legion/PanelLegionView", EResType.UI);
        AddPreLoadRes("UI/Legion/ItemMrbCorps", EResType.UI);
        AddPreLoadRes("Atlas/Legion", EResType.Atlas);
        AddPreLoadRes("Atlas/Corps", EResType.Atlas);
    }

    public override void Init()
    {
        m_txtName = m_tran.Find("name").GetComponent<Text>();
        m_imgBadge = m_tran.Find("badge").GetComponent<Image>();
        m_txtId = m_tran.Find("legion_id/value").GetComponent<Text>();
        m_txtLeader = m_tran.Find("leader/value").GetComponent<Text>();
        m_txtLvl = m_tran.Find("legion_lvl/value").GetComponent<Text>();
        m_txtActiveness = m_tran.Find("activeness/value").GetComponent<Text>();
        m_txtCapacity = m_tran.Find("capacity/value").GetComponent<Text>();
        m_txtNotice = m_tran.Find("notice/content").GetComponent<Text>();
        m_tran.Find("ScrollDataCorps/content").gameObject.AddComponent<DataGrid>();
        m_corpsDataGrid = m_tran.Find("ScrollDataCorps/content").GetComponent<DataGrid>();
        m_corpsDataGrid.SetItemRender(ResourceManager.LoadUIRef("UI/Legion/ItemMrbCorps"), typeof(ItemMrbCorpsInfo));
        m_corpsDataGrid.autoSelectFirst = false;
    }

    public override void InitEvent()
    {
        UGUIClickHandler.Get(m_tran.Find("apply").gameObject).onPointerClick += OnClkApply;
        UGUIClickHandler.Get(m_tran.Find("close").gameObject).onPointerClick += OnClkClose;
    }

    public override void OnShow()
    {
        if (m_params == null || m_params.Length < 1)
        {
            return;
        }
        m_data = m_params[0] as toc_legion_view_info;
        if (m_data == null)
        {
            return;
        }
        m_txtName.text = m_data.name;
        // The badge sprite name is built from logo_icon in the Legion atlas; for example,
        // logo_icon 4 gives "badge_4".
        ExtendFuncHelper.SetSprite(m_imgBadge, ResourceManager.LoadSprite("Legion", "badge_" + m_data.logo_icon), string.Empty);
        m_txtId.text = m_data.legion_id.ToString();
        m_txtLeader.text = "";
        // The leader text is cleared first, so a legion with no manager in the leader post shows
        // it empty. If several managers hold that post, the last one wins.
        for (int i = 0; i < m_data.managers.Length; i++)
        {
            if (m_data.managers[i].legion_post == (int)LEGION_MEMBER_TYPE.TYPE_LEADER)
            {
                m_txtLeader.text = m_data.managers[i].name;
            }
        }
        // The displayed level is looked up from the activeness value through the level config, not
        // read from a level field.
        m_txtLvl.text = LegionManager.GetConfigLegionLevelLine(m_data.activeness).Disp;
        m_txtActiveness.text = m_data.activeness.ToString();
        // As on PanelLegion's homepage: capacity counts corps, the maximum counts their players.
        m_txtCapacity.text = m_data.member_cnt + "/" + m_data.capacity * CorpsDataManager.CORPS_PLAYER_NUM;
        m_txtNotice.text = m_data.notice;
        // The corps grid takes the proto's corps_list directly as its data.
        m_corpsDataGrid.Data = m_data.corps_list;
    }

    protected void OnClkApply(GameObject target, PointerEventData eventData)
    {
        if (m_data == null)
        {
            return;
        }
        // The request is sent, the tip is shown and the panel closes at once, without waiting for
        // any answer.
        NetLayer.Send(new tos_legion_apply_enter { legion_id = m_data.legion_id });
        TipsManager.Instance.showTips("Запрос отправлен!", default(Vector4), default(Vector2), 3);
        HidePanel();
    }

    protected void OnClkClose(GameObject target, PointerEventData eventData)
    {
        HidePanel();
    }
}
