/// <summary>Server list; PanelLogin opens it with the selected server.</summary>
public class PanelServerList : BasePanel
{
    public PanelServerList()
    {
        SetPanelPrefabPath("UI/Login/PanelServerList");
        AddPreLoadRes("UI/Login/PanelServerList", EResType.UI);
    }
}
