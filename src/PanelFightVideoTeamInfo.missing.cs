// PanelFightVideoTeamInfo: shows the recorded fight's map name.

public partial class PanelFightVideoTeamInfo
{
    private void showMapID(int mapId)
    {
        ConfigMapListLine line = ConfigManager.GetConfig<ConfigMapList>().GetLine(mapId.ToString());
        m_mapNameText.text = line != null ? line.MapName : "";
    }
}
