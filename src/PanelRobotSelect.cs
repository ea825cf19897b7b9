/// <summary>Robot choice of a user-defined room; PanelUserDefRoom opens it.</summary>
public class PanelRobotSelect : BasePanel
{
    public PanelRobotSelect()
    {
        SetPanelPrefabPath("UI/Room/PanelRobotSelect");
        AddPreLoadRes("UI/Room/PanelRobotSelect", EResType.UI);
    }
}
