/*
 * Event panel whose only behaviour is a buy button: clicking it hides PanelEvent when UIManager
 * returns an instance, then opens PanelMall. The constructor sets the prefab path and queues that
 * prefab and the shared Event atlas for preloading.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class PanelHalloween1 :BasePanel
{
    
    public PanelHalloween1()
    {
        SetPanelPrefabPath("UI/Event/PanelHalloween1");

        AddPreLoadRes("UI/Event/PanelHalloween1", EResType.UI);
        AddPreLoadRes("Atlas/Event", EResType.Atlas);
    }

    public override void Init()
    {
       
    }

    public override void Update()
    {
        
    }

    public override void InitEvent()
    {
        UGUIClickHandler.Get(m_tran.Find("btn_buy").gameObject).onPointerClick += new UGUIClickHandler.PointerEvetCallBackFunc(OnClkBuy);
    }

    public override void OnShow()
    {

    }

    public override void OnHide()
    {
        
    }

    public override void OnBack()
    {
        
    }
	

    public override void OnDestroy()
    {

    }


    /// <summary>
    /// PanelEvent is hidden only when UIManager returns one; PanelMall is shown either way.
    /// </summary>
    protected void OnClkBuy(GameObject target, PointerEventData eventData)
    {
        var pe = UIManager.GetPanel<PanelEvent>();
        if (pe != null) 
        {
            pe.HidePanel();
        }

        UIManager.ShowPanel<PanelMall>();
    }
}
