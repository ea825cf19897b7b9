/// <summary>Level-up notice; opened with the old and the new level.</summary>
public class PanelRoleLevelup : BasePanel
{
    public PanelRoleLevelup()
    {
        SetPanelPrefabPath("UI/PlayerInfo/PanelRoleLevelup");
        AddPreLoadRes("UI/PlayerInfo/PanelRoleLevelup", EResType.UI);
    }
}
