using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// The social hub: the clan (PanelFamily), the legion (PanelLegion) and the corps (PanelCorps),
/// which each come back here. Opened with "corps" it goes straight to the corps page.
/// </summary>
public class PanelSocity : BasePanel
{
    public const string VIEW_CORPS = "corps";

    public PanelSocity()
    {
        SetPanelPrefabPath("UI/Socity/PanelSocity");
        AddPreLoadRes("UI/Socity/PanelSocity", EResType.UI);
    }

    public override void InitEvent()
    {
        UGUIClickHandler.Get(m_tran.Find("family")).onPointerClick += OnClickFamily;
        UGUIClickHandler.Get(m_tran.Find("legion")).onPointerClick += OnClickLegion;
        UGUIClickHandler.Get(m_tran.Find("corps")).onPointerClick += OnClickCorps;
    }

    public override void OnShow()
    {
        if (HasParams() && m_params[0] as string == VIEW_CORPS)
            UIManager.ShowPanel<PanelCorps>();
    }

    public override void OnBack()
    {
        UIManager.ShowPanel<PanelHallBattle>();
    }

    void OnClickFamily(GameObject target, PointerEventData eventData)
    {
        UIManager.ShowPanel<PanelFamily>();
    }

    void OnClickLegion(GameObject target, PointerEventData eventData)
    {
        UIManager.ShowPanel<PanelLegion>();
    }

    void OnClickCorps(GameObject target, PointerEventData eventData)
    {
        // With no corps the player picks one or makes his own, as the hall's corps button leads.
        if (!CorpsDataManager.IsJoinCorps())
            UIManager.ShowPanel<PanelCorpsList>();
        else
            UIManager.ShowPanel<PanelCorps>();
    }
}
