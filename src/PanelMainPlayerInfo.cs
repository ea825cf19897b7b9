/// <summary>Another player's details, opened from the room, team, rank and settle screens with the player and the panel to return to.</summary>
public class PanelMainPlayerInfo : BasePanel
{
    public PanelMainPlayerInfo()
    {
        SetPanelPrefabPath("UI/PlayerInfo/PanelMainPlayerInfo");
        AddPreLoadRes("UI/PlayerInfo/PanelMainPlayerInfo", EResType.UI);
    }
}
