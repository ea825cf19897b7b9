/*
 * Lists the corps applying to join the legion, taken from the request list passed as the first
 * parameter. The list is copied into m_lstApply, so removing a row leaves the caller's list as it
 * was. RemoveApply drops every request from a given corps and redraws the grid only when something
 * was removed.
 */
using System.Collections.Generic;

/// <summary>
/// Corps asking to join the legion, one ItemLegionApply row each (with agree and refuse). Params:
/// the request list.
/// </summary>
public class PanelLegionApply : BasePanel
{
    DataGrid m_grid;
    List<p_legion_apply_toc> m_lstApply = new List<p_legion_apply_toc>();

    public PanelLegionApply()
    {
        SetPanelPrefabPath("UI/Legion/PanelLegionApply");
        AddPreLoadRes("UI/Legion/PanelLegionApply", EResType.UI);
        AddPreLoadRes("Atlas/Corps", EResType.Atlas);
    }

    public override void Init()
    {
        m_grid = m_tran.Find("list/content").gameObject.AddComponent<DataGrid>();
        m_grid.SetItemRender(m_tran.Find("list/content/item").gameObject, typeof(ItemLegionApply));
        m_grid.autoSelectFirst = false;
        m_grid.useClickEvent = false;
    }

    public override void InitEvent()
    {
        UGUIClickHandler.Get(m_tran.Find("close")).onPointerClick += (target, data) => HidePanel();
    }

    public override void OnShow()
    {
        // A first parameter that is not a List<p_legion_apply_toc> becomes null through as, and
        // UpdateView turns null into an empty list.
        UpdateView(HasParams() ? m_params[0] as List<p_legion_apply_toc> : null);
    }

    public void UpdateView(List<p_legion_apply_toc> list)
    {
        // Works on a copy, so RemoveApply never changes the list the caller passed in.
        m_lstApply = list != null ? new List<p_legion_apply_toc>(list) : new List<p_legion_apply_toc>();
        m_grid.Data = m_lstApply.ToArray();
    }

    /// <summary>
    /// A request answered: the row goes.
    /// </summary>
    public void RemoveApply(long corpsId)
    {
        // RemoveAll drops every request with that corps id, so two requests from one corps both
        // disappear. RemoveAll returns 0 when the id is not listed, and then the grid is not
        // redrawn.
        if (m_lstApply.RemoveAll(apply => apply.corps_id == corpsId) > 0)
            m_grid.Data = m_lstApply.ToArray();
    }
}
