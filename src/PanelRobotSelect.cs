using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// The skill of a robot for a seat of the custom room (PanelUserDefRoom hands the seat): new,
/// normal, old or bt; a pick tells the room through "ui_robot_select", which invites the robot, and
/// closes.
/// </summary>
public class PanelRobotSelect : BasePanel
{
    static readonly string[] RobotNames = { "new", "normal", "old", "bt" };

    public PanelRobotSelect()
    {
        SetPanelPrefabPath("UI/Room/PanelRobotSelect");
        AddPreLoadRes("UI/Room/PanelRobotSelect", EResType.UI);
        AddPreLoadRes("Atlas/Room", EResType.Atlas);
    }

    public override void InitEvent()
    {
        foreach (string name in RobotNames)
            UGUIClickHandler.Get(m_tran.Find(name)).onPointerClick += OnClickRobot;
        UGUIClickHandler.Get(m_tran.Find("btnClose")).onPointerClick += OnClickClose;
    }

    void OnClickRobot(GameObject target, PointerEventData eventData)
    {
        string pos = HasParams() ? m_params[0] as string : "";
        HidePanel();
        GameDispatcher.Dispatch<string, string>("ui_robot_select", target.name, pos);
    }

    void OnClickClose(GameObject target, PointerEventData eventData)
    {
        HidePanel();
    }
}
