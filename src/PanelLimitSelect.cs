using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// The lowest difficulty a survival room lets in (PanelSurvivalRoom hands the host's top level):
/// PanelSurvivalRoom.m_levelNames 1 to 5, those above the reached level locked; a pick asks the
/// server for that limit (the room shows it from RoomInfo.level_limit) and closes.
/// </summary>
public class PanelLimitSelect : BasePanel
{
    int m_topLevel;

    public PanelLimitSelect()
    {
        SetPanelPrefabPath("UI/Room/PanelLimitSelect");
        AddPreLoadRes("UI/Room/PanelLimitSelect", EResType.UI);
        AddPreLoadRes("Atlas/Room", EResType.Atlas);
    }

    public override void InitEvent()
    {
        for (int i = 1; i < PanelSurvivalRoom.m_levelNames.Length; i++)
            UGUIClickHandler.Get(m_tran.Find("level" + i)).onPointerClick += OnClickLevel;
        UGUIClickHandler.Get(m_tran.Find("btnClose")).onPointerClick += OnClickClose;
    }

    public override void OnShow()
    {
        m_topLevel = HasParams() ? (int)m_params[0] : 0;
        for (int i = 1; i < PanelSurvivalRoom.m_levelNames.Length; i++)
        {
            Transform level = m_tran.Find("level" + i);
            level.Find("Text").GetComponent<UnityEngine.UI.Text>().text = PanelSurvivalRoom.m_levelNames[i];
            level.Find("lock").gameObject.TrySetActive(i > m_topLevel);
        }
    }

    void OnClickLevel(GameObject target, PointerEventData eventData)
    {
        int level = int.Parse(target.name.Substring("level".Length));
        if (level > m_topLevel)
        {
            TipsManager.Instance.showTips("Эта сложность ещё не пройдена");
            return;
        }
        NetLayer.Send(new tos_room_level_limit { level_limit = level });
        HidePanel();
    }

    void OnClickClose(GameObject target, PointerEventData eventData)
    {
        HidePanel();
    }
}
