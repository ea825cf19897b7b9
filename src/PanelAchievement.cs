/// <summary>Achievement list; PanelMissionEntry pops it as its achievement tab.</summary>
public class PanelAchievement : BasePanel
{
    public PanelAchievement()
    {
        SetPanelPrefabPath("UI/Mission/PanelAchievement");
        AddPreLoadRes("UI/Mission/PanelAchievement", EResType.UI);
    }
}
