using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// The choice of ranked match: normal or fun. A pick sets RoomModel.matchType and shows PanelTeam,
/// which creates the match room itself. The hall's rank button leads here.
/// </summary>
public class PanelTeamMode : BasePanel
{
    public PanelTeamMode()
    {
        SetPanelPrefabPath("UI/Team/PanelTeamMode");
        AddPreLoadRes("UI/Team/PanelTeamMode", EResType.UI);
    }

    public override void InitEvent()
    {
        UGUIClickHandler.Get(m_tran.Find("btnNormal")).onPointerClick += OnClickNormal;
        UGUIClickHandler.Get(m_tran.Find("btnJoke")).onPointerClick += OnClickJoke;
    }

    public override void OnBack()
    {
        UIManager.ShowPanel<PanelHallBattle>();
    }

    void OnClickNormal(GameObject target, PointerEventData eventData)
    {
        ShowTeam(0);
    }

    void OnClickJoke(GameObject target, PointerEventData eventData)
    {
        ShowTeam(1);
    }

    void ShowTeam(int matchType)
    {
        RoomModel.matchType = matchType;
        UIManager.ShowPanel<PanelTeam>(null, matchType);
    }
}
