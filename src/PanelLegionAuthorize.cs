/*
 * Shows one legion corps, passed as the first parameter: its name, its leader and its current
 * post. It sends post changes for that corps. Vice leader and member each send
 * tos_legion_change_corps_post with the corps id and the post, then close at once without waiting
 * for an answer. Leader opens a confirmation and sends tos_legion_set_leader only on OK. Every
 * action returns early when m_corps is null.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The legion leader gives a corps of the legion a post (vice leader or plain member) or hands it
/// the lead; PanelLegion opens it with the corps. LegionManager refreshes PanelLegion from the
/// server's notices.
/// </summary>
public class PanelLegionAuthorize : BasePanel
{
    private p_legion_corps_toc m_corps;
    private Text m_txtName;
    private Text m_txtLeader;
    private Text m_txtPost;

    public PanelLegionAuthorize()
    {
        SetPanelPrefabPath("UI/Legion/PanelLegionAuthorize");
        AddPreLoadRes("UI/Legion/PanelLegionAuthorize", EResType.UI);
    }

    public override void Init()
    {
        m_txtName = m_tran.Find("corps_name").GetComponent<Text>();
        m_txtLeader = m_tran.Find("leader_name").GetComponent<Text>();
        m_txtPost = m_tran.Find("post/value").GetComponent<Text>();
    }

    public override void InitEvent()
    {
        UGUIClickHandler.Get(m_tran.Find("vice_leader").gameObject).onPointerClick += OnClkViceLeader;
        UGUIClickHandler.Get(m_tran.Find("member").gameObject).onPointerClick += OnClkMember;
        UGUIClickHandler.Get(m_tran.Find("leader").gameObject).onPointerClick += OnClkLeader;
        UGUIClickHandler.Get(m_tran.Find("close").gameObject).onPointerClick += OnClkClose;
    }

    public override void OnShow()
    {
        if (m_params == null || m_params.Length < 1)
        {
            return;
        }
        // A first parameter of another type leaves m_corps null, so the texts keep their old
        // values and all actions do nothing.
        m_corps = m_params[0] as p_legion_corps_toc;
        if (m_corps == null)
        {
            return;
        }
        m_txtName.text = m_corps.name;
        m_txtLeader.text = m_corps.leader_name;
        // A post of zero or below is shown as a plain member. Posts are 1-based against
        // m_strPosition, so post p reads entry p - 1.
        int post = m_corps.legion_post > 0 ? m_corps.legion_post : (int)LEGION_MEMBER_TYPE.TYPE_MEMBER;
        m_txtPost.text = LegionManager.m_strPosition[post - 1];
    }

    protected void OnClkViceLeader(GameObject target, PointerEventData eventData)
    {
        ChangePost(LEGION_MEMBER_TYPE.TYPE_VICELEADER);
    }

    protected void OnClkMember(GameObject target, PointerEventData eventData)
    {
        ChangePost(LEGION_MEMBER_TYPE.TYPE_MEMBER);
    }

    private void ChangePost(LEGION_MEMBER_TYPE post)
    {
        if (m_corps == null)
        {
            return;
        }
        NetLayer.Send(new tos_legion_change_corps_post { corps_id = m_corps.corps_id, post = (int)post });
        HidePanel();
    }

    protected void OnClkLeader(GameObject target, PointerEventData eventData)
    {
        if (m_corps == null)
        {
            return;
        }
        // The id is copied into a local variable, so the confirmation sends the corps that was
        // shown when leader was clicked, even if a later show changes m_corps.
        long corpsId = m_corps.corps_id;
        UIManager.ShowTipPanel(string.Format("Передать пост Главы Корпуса отряду {0}?", m_corps.name), delegate
        {
            NetLayer.Send(new tos_legion_set_leader { corps_id = corpsId });
        }, null, true, true, "ОК", "Отмена");
        // The panel hides right after opening the confirmation. The send in the callback uses only
        // the captured id, not the panel.
        HidePanel();
    }

    protected void OnClkClose(GameObject target, PointerEventData eventData)
    {
        HidePanel();
    }
}
