/// <summary>List of survival rooms; the PVE screen and RoomModel show it.</summary>
public class PanelSurvivalRoomList : BasePanel
{
    public PanelSurvivalRoomList()
    {
        SetPanelPrefabPath("UI/Room/PanelSurvivalRoomList");
        AddPreLoadRes("UI/Room/PanelSurvivalRoomList", EResType.UI);
    }
}
