/*
 * Ranks the corps guard instance's players by damage. OnShow empties the grid and sends
 * tos_corps_get_hurt_list. The reply is copied, sorted from highest to lowest hurt, and shown as
 * ItemCorpsRoomRank rows.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>Damage ranking of the corps guard instance; PanelCorpsGuardRoom opens it. Names come from the corps' member list.</summary>
public class PanelCorpsRoomRank : BasePanel
{
    private DataGrid m_rankDataGrid;

    public PanelCorpsRoomRank()
    {
        SetPanelPrefabPath("UI/Corps/PanelCorpsRoomRank");
        AddPreLoadRes("UI/Corps/PanelCorpsRoomRank", EResType.UI);
        AddPreLoadRes("UI/Corps/ItemCorpsRoomRank", EResType.UI);
    }

    public override void Init()
    {
        // Adds the DataGrid component to the content node, then reads it back from that node.
        m_tran.Find("ScrollDataGrid/content").gameObject.AddComponent<DataGrid>();
        m_rankDataGrid = m_tran.Find("ScrollDataGrid/content").GetComponent<DataGrid>();
        m_rankDataGrid.SetItemRender(ResourceManager.LoadUIRef("UI/Corps/ItemCorpsRoomRank"), typeof(ItemCorpsRoomRank));
        m_rankDataGrid.autoSelectFirst = false;
    }

    public override void InitEvent()
    {
        UGUIClickHandler.Get(m_tran.Find("close").gameObject).onPointerClick += OnClkClose;
    }

    public override void OnShow()
    {
        // Emptying the grid first keeps the previous ranking off screen while the new request is
        // pending.
        m_rankDataGrid.Data = new object[0];
        NetLayer.Send(new tos_corps_get_hurt_list());
    }

    protected void OnClkClose(GameObject target, PointerEventData eventData)
    {
        HidePanel();
    }

    private void Toc_corps_get_hurt_list(toc_corps_get_hurt_list proto)
    {
        // The list is built from a copy of proto.list, so sorting it leaves the reply's own order
        // untouched.
        List<toc_corps_get_hurt_list.p_hurt_info> list = new List<toc_corps_get_hurt_list.p_hurt_info>(proto.list);
        // Comparing b to a sorts in descending order: hurts of 50, 300 and 120 are shown as 300,
        // 120, 50. List.Sort is not stable, so rows with equal hurt have no fixed order.
        list.Sort((a, b) => b.hurt.CompareTo(a.hurt));
        m_rankDataGrid.Data = list.ToArray();
    }
}
