/// <summary>Daily missions; PanelMissionEntry pops it as its daily tab.</summary>
public class PanelDailyMission : BasePanel
{
    public PanelDailyMission()
    {
        SetPanelPrefabPath("UI/Mission/PanelDailyMission");
        AddPreLoadRes("UI/Mission/PanelDailyMission", EResType.UI);
    }
}
