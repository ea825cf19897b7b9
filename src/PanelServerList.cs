/*
 * Fills a grid with GlobalConfig.serverList, or with an empty array when that list is null. It
 * pre-selects the row whose ServerId matches the server passed as the first show parameter.
 * Picking a row dispatches that server and hides the panel; close hides it without dispatching.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>Server list; PanelLogin opens it with the selected server, and a pick tells PanelLogin ("ui_login_server_change").</summary>
public class PanelServerList : BasePanel
{
    private DataGrid m_serverDataGrid;

    public PanelServerList()
    {
        SetPanelPrefabPath("UI/Login/PanelServerList");
        AddPreLoadRes("UI/Login/PanelServerList", EResType.UI);
        AddPreLoadRes("UI/Login/ItemServer", EResType.UI);
    }

    public override void Init()
    {
        m_tran.Find("ScrollDataGrid/content").gameObject.AddComponent<DataGrid>();
        m_serverDataGrid = m_tran.Find("ScrollDataGrid/content").GetComponent<DataGrid>();
        m_serverDataGrid.SetItemRender(ResourceManager.LoadUIRef("UI/Login/ItemServer"), typeof(ItemServerInfo));
        m_serverDataGrid.autoSelectFirst = false;
    }

    public override void InitEvent()
    {
        // This is assigned with = rather than +=, so OnSelectServer replaces any other handler on
        // the grid.
        m_serverDataGrid.onItemSelected = OnSelectServer;
        UGUIClickHandler.Get(m_tran.Find("close").gameObject).onPointerClick += OnClkClose;
    }

    public override void OnShow()
    {
        m_serverDataGrid.Data = GlobalConfig.serverList ?? new TDServerListData[0];
        // A first parameter that is not a TDServerListData counts as no selection.
        TDServerListData selected = m_params != null && m_params.Length > 0 ? m_params[0] as TDServerListData : null;
        if (selected != null && GlobalConfig.serverList != null)
        {
            // The match is by ServerId rather than by reference, because the passed server need
            // not be the same object as the list entry. FindIndex gives -1 when no server matches.
            m_serverDataGrid.Select(System.Array.FindIndex(GlobalConfig.serverList, s => s.ServerId == selected.ServerId), true);
        }
    }

    private void OnSelectServer(object renderData)
    {
        GameDispatcher.Dispatch<TDServerListData>("ui_login_server_change", renderData as TDServerListData);
        HidePanel();
    }

    protected void OnClkClose(GameObject target, PointerEventData eventData)
    {
        HidePanel();
    }
}
