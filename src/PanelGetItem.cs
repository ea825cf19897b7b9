using System;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// The items a lottery draw won. Opened with [CDItemData[] won, Action again1, Action again2, int tab,
/// ItemInfo[] added, int freeTimes]: the grid shows the won items; the two "again" buttons close it and
/// call their callback (the lottery panel's draw once more); the close button only closes.
/// </summary>
public class PanelGetItem : BasePanel
{
    private DataGrid m_itemGrid;
    private Action m_again1;
    private Action m_again2;

    public PanelGetItem()
    {
        SetPanelPrefabPath("UI/Common/PanelGetItem");
        AddPreLoadRes("UI/Common/PanelGetItem", EResType.UI);
    }

    public override void Init()
    {
        m_itemGrid = m_tran.Find("item_list/content").gameObject.AddComponent<DataGrid>();
        m_itemGrid.SetItemRender(m_tran.Find("item_list/content/item").gameObject, typeof(UIItemRender));
        m_itemGrid.autoSelectFirst = false;
    }

    public override void InitEvent()
    {
        UGUIClickHandler.Get(m_tran.Find("again_btn1")).onPointerClick += OnAgainBtnClick;
        UGUIClickHandler.Get(m_tran.Find("again_btn2")).onPointerClick += OnAgainBtnClick;
        UGUIClickHandler.Get(m_tran.Find("close_btn")).onPointerClick += OnCloseBtnClick;
    }

    public override void OnShow()
    {
        CDItemData[] items = HasParams() ? m_params[0] as CDItemData[] : null;
        m_again1 = HasParams() && m_params.Length > 1 ? m_params[1] as Action : null;
        m_again2 = HasParams() && m_params.Length > 2 ? m_params[2] as Action : null;
        m_itemGrid.Data = items ?? new CDItemData[0];
    }

    private void OnAgainBtnClick(GameObject target, PointerEventData eventData)
    {
        Action again = target.name == "again_btn1" ? m_again1 : m_again2;
        HidePanel();
        if (again != null)
        {
            again();
        }
    }

    private void OnCloseBtnClick(GameObject target, PointerEventData eventData)
    {
        HidePanel();
    }
}
