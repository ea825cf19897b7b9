/// <summary>Team match ranking; PanelTeam shows it with the match type.</summary>
public class PanelTeamRank : BasePanel
{
    public PanelTeamRank()
    {
        SetPanelPrefabPath("UI/Team/PanelTeamRank");
        AddPreLoadRes("UI/Team/PanelTeamRank", EResType.UI);
    }
}
