/// <summary>Story stage list; PanelPVE, PanelPassRoom and RoomModel show it.</summary>
public class PanelLvlPass : BasePanel
{
    public PanelLvlPass()
    {
        SetPanelPrefabPath("UI/Room/PanelLvlPass");
        AddPreLoadRes("UI/Room/PanelLvlPass", EResType.UI);
    }
}
