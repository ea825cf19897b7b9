/*
 * Lists pending requests to join the corps and lets the player accept or refuse the selected one.
 * The list arrives as the first show parameter and is pushed into a DataGrid as an array. Agree
 * and Ignore read the grid's selection, send a request carrying its id, then drop that entry
 * locally and rebuild the grid without waiting for a reply. Click handlers added in InitEvent are
 * removed again in OnDestroy.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections.Generic;


public class PanelCorpsApply : BasePanel
{

    #region Define

    private DataGrid m_applyDataGrid;
    /// <summary>
    /// Holds the very list passed to OnShow, not a copy, so RemoveApply also shrinks the caller's
    /// list.
    /// </summary>
    private List<p_corps_apply_toc> m_lstApply;

    #endregion

    #region Unity

    public PanelCorpsApply()
    {
        this.SetPanelPrefabPath("UI/Corps/PanelApply");
        AddPreLoadRes("UI/Corps/PanelApply", EResType.UI);
        AddPreLoadRes("UI/Corps/ItemApplyInfo", EResType.UI);
        AddPreLoadRes("Atlas/Corps", EResType.Atlas);
    }
    public override void Init()
    {
        // The grid component is added at runtime, then fetched back for configuration.
        this.m_tran.Find("ScrollDataGrid/content").gameObject.AddComponent<DataGrid>();
        this.m_applyDataGrid = this.m_tran.Find("ScrollDataGrid/content").GetComponent<DataGrid>();
        this.m_applyDataGrid.SetItemRender(ResourceManager.LoadUIRef("UI/Corps/ItemApplyInfo"), typeof(ItemApplyInfo));
        this.m_applyDataGrid.useLoopItems = true;


        this.m_lstApply = new List<p_corps_apply_toc>();
    }

    public override void Update()
    {
    }

    public override void InitEvent()
    {
        UGUIClickHandler.Get(this.m_tran.Find("close").gameObject).onPointerClick += this.OnClkClose;
        UGUIClickHandler.Get(this.m_tran.Find("agree").gameObject).onPointerClick += this.OnClkAgree;
        UGUIClickHandler.Get(this.m_tran.Find("ignore").gameObject).onPointerClick += this.OnClkIgnore;
    }

    public override void OnShow()
    {
        // With no parameters the grid keeps whatever it showed last time.
        if (this.m_params.Length < 1)
            return;

        // If the parameter is not a List<p_corps_apply_toc>, the cast gives null and ToArray
        // throws.
        this.m_lstApply = this.m_params[0] as List<p_corps_apply_toc>;
        this.m_applyDataGrid.Data = this.m_lstApply.ToArray();
    }
    public override void OnHide()
    {
    }
    public override void OnBack()
    {
    }
    public override void OnDestroy()
    {
        UGUIClickHandler.Get(this.m_tran.Find("close").gameObject).onPointerClick -= this.OnClkClose;
        UGUIClickHandler.Get(this.m_tran.Find("agree").gameObject).onPointerClick -= this.OnClkAgree;
        UGUIClickHandler.Get(this.m_tran.Find("ignore").gameObject).onPointerClick -= this.OnClkIgnore;
    }

    #endregion

    #region Handle

    protected void OnClkClose(GameObject target, PointerEventData eventData)
    {
        this.HidePanel();
    }

    protected void OnClkAgree(GameObject target, PointerEventData eventData)
    {
        p_corps_apply_toc applyData = this.m_applyDataGrid.SelectedData<p_corps_apply_toc>();
        // Nothing selected in the grid: a tip is shown and no request is sent.
        if (applyData == null)
        {
            UIManager.ShowTipPanel("Выберите запрос", null);
            return;
        }
        
        tos_corps_agree_apply req = new tos_corps_agree_apply();
        req.apply_id = applyData.id;
        NetLayer.Send(req);

        // Removed right after sending, so the row disappears whatever the server answers.
        this.RemoveApply(applyData.id);

    }

    protected void OnClkIgnore(GameObject target, PointerEventData eventData)
    {

        p_corps_apply_toc applyData = this.m_applyDataGrid.SelectedData<p_corps_apply_toc>();
        if (applyData == null)
        {
            UIManager.ShowTipPanel("Выберите запрос", null);
            return;
        }

        tos_corps_refuse_apply req = new tos_corps_refuse_apply();
        req.apply_id = applyData.id;
        NetLayer.Send(req);

        this.RemoveApply(applyData.id);
    }

    #endregion

    #region Private Method

    /// <summary>
    /// Linear scan removing only the first entry with a matching id; e.g. ids [5,7,9] with id 7
    /// give [5,9]. With no match the list is unchanged, but the grid is still refreshed.
    /// </summary>
    protected void RemoveApply(long id)
    {
        for (int i = 0; i < m_lstApply.Count; i++)
        {
            if (m_lstApply[i].id == id)
            {
                this.m_lstApply.RemoveAt(i);
                break;
            }
        }

        this.m_applyDataGrid.Data = m_lstApply.ToArray();
    }

    #endregion
    
}
