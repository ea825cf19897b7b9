/// <summary>Ranking of a corps guard room; PanelCorpsGuardRoom opens it.</summary>
public class PanelCorpsRoomRank : BasePanel
{
    public PanelCorpsRoomRank()
    {
        SetPanelPrefabPath("UI/Corps/PanelCorpsRoomRank");
        AddPreLoadRes("UI/Corps/PanelCorpsRoomRank", EResType.UI);
    }
}
