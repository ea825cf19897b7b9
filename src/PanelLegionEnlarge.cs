using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Enlarges the legion by one corps place, up to what its level allows; the enlarge row of
/// PanelLegion's corps list opens it for the leader. PanelLegion takes the reply.
/// </summary>
public class PanelLegionEnlarge : BasePanel
{
    private Text m_txtCur;
    private Text m_txtNext;

    public PanelLegionEnlarge()
    {
        SetPanelPrefabPath("UI/Legion/PanelLegionEnlarge");
        AddPreLoadRes("UI/Legion/PanelLegionEnlarge", EResType.UI);
    }

    public override void Init()
    {
        m_txtCur = m_tran.Find("cur_capacity/value").GetComponent<Text>();
        m_txtNext = m_tran.Find("next_capacity/value").GetComponent<Text>();
    }

    public override void InitEvent()
    {
        UGUIClickHandler.Get(m_tran.Find("ok").gameObject).onPointerClick += OnClkOk;
        UGUIClickHandler.Get(m_tran.Find("close").gameObject).onPointerClick += OnClkClose;
    }

    public override void OnShow()
    {
        LegionData legion = LegionManager.m_legionData;
        int max = LegionManager.GetConfigLegionLevelLine(legion.activeness).MaxCorps;
        m_txtCur.text = legion.capacity.ToString();
        m_txtNext.text = System.Math.Min(legion.capacity + 1, max).ToString();
    }

    protected void OnClkOk(GameObject target, PointerEventData eventData)
    {
        NetLayer.Send(new tos_legion_enlarge_capacity());
        HidePanel();
    }

    protected void OnClkClose(GameObject target, PointerEventData eventData)
    {
        HidePanel();
    }
}
