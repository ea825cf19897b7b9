/// <summary>Legion war map; the hall and RoomModel open it.</summary>
public class PanelLegionMap : BasePanel
{
    public PanelLegionMap()
    {
        SetPanelPrefabPath("UI/Legion/PanelLegionMap");
        AddPreLoadRes("UI/Legion/PanelLegionMap", EResType.UI);
    }
}
