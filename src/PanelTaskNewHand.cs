using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// New-hand missions; the hall's imgNewHand pops it. Lists PlayerMissionData's new-hand missions as
/// the daily panel lists the daily ones; close hides it.
/// </summary>
public class PanelTaskNewHand : PanelDailyMission
{
    public PanelTaskNewHand() : base("UI/Mission/PanelTaskNewHand")
    {
    }

    public override void InitEvent()
    {
        base.InitEvent();
        UGUIClickHandler.Get(m_tran.Find("frame/close")).onPointerClick += OnClickClose;
    }

    protected override List<int> GetMissionList()
    {
        return PlayerMissionData.singleton.GetNewHandMissionList();
    }

    void OnClickClose(GameObject target, PointerEventData eventData)
    {
        HidePanel();
    }
}
