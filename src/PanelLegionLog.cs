/*
 * Shows a legion's log entries in a looping grid, newest first. OnShow copies the list passed as
 * the first param, sorts the copy by log_time descending and hands it to the grid, which Init must
 * already have created. The close button only hides the panel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>The legion's log, newest first; PanelLegion opens it with the legion's log list.</summary>
public class PanelLegionLog : BasePanel
{
    private DataGrid m_logDataGrid;

    public PanelLegionLog()
    {
        SetPanelPrefabPath("UI/Legion/PanelLegionLog");
        AddPreLoadRes("UI/Legion/PanelLegionLog", EResType.UI);
        AddPreLoadRes("UI/Legion/ItemLegionLog", EResType.UI);
    }

    public override void Init()
    {
        // The DataGrid is added to the content node first and then fetched back from it.
        m_tran.Find("ScrollDataGrid/content").gameObject.AddComponent<DataGrid>();
        m_logDataGrid = m_tran.Find("ScrollDataGrid/content").GetComponent<DataGrid>();
        m_logDataGrid.SetItemRender(ResourceManager.LoadUIRef("UI/Legion/ItemLegionLog"), typeof(ItemLegionLogInfo));
        m_logDataGrid.useLoopItems = true;
        m_logDataGrid.autoSelectFirst = false;
    }

    public override void InitEvent()
    {
        UGUIClickHandler.Get(m_tran.Find("close").gameObject).onPointerClick += OnClkClose;
    }

    public override void OnShow()
    {
        // Without a list param the grid keeps whatever it showed last.
        if (m_params == null || m_params.Length < 1)
        {
            return;
        }
        // Sorting a copy leaves the order of the caller's list unchanged. For log times 100, 300
        // and 200 the grid shows 300, 200, 100.
        List<p_legion_log_toc> logs = new List<p_legion_log_toc>((List<p_legion_log_toc>)m_params[0]);
        logs.Sort((a, b) => b.log_time.CompareTo(a.log_time));
        m_logDataGrid.Data = logs.ToArray();
    }

    protected void OnClkClose(GameObject target, PointerEventData eventData)
    {
        HidePanel();
    }
}
