/// <summary>Team match modes; PanelTeam and UIManager.GotoPanel("rank") show it.</summary>
public class PanelTeamMode : BasePanel
{
    public PanelTeamMode()
    {
        SetPanelPrefabPath("UI/Team/PanelTeamMode");
        AddPreLoadRes("UI/Team/PanelTeamMode", EResType.UI);
    }
}
