/// <summary>List of fight replays; PanelHallBattle's replay button shows it.</summary>
public class PanelFightVideo : BasePanel
{
    public PanelFightVideo()
    {
        SetPanelPrefabPath("UI/FightVideo/PanelFightVideo");
        AddPreLoadRes("UI/FightVideo/PanelFightVideo", EResType.UI);
    }
}
