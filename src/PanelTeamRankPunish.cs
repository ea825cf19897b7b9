/// <summary>Ranked-match penalty notice; PanelRoomBase opens it with the penalty.</summary>
public class PanelTeamRankPunish : BasePanel
{
    public PanelTeamRankPunish()
    {
        SetPanelPrefabPath("UI/Team/PanelTeamRankPunish");
        AddPreLoadRes("UI/Team/PanelTeamRankPunish", EResType.UI);
    }
}
