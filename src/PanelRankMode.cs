/// <summary>Ranked-match mode choice; PanelTeam opens it.</summary>
public class PanelRankMode : BasePanel
{
    public PanelRankMode()
    {
        SetPanelPrefabPath("UI/Team/PanelRankMode");
        AddPreLoadRes("UI/Team/PanelRankMode", EResType.UI);
    }
}
