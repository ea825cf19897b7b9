/// <summary>Search for a legion; PanelLegion opens it.</summary>
public class PanelFindLegion : BasePanel
{
    public PanelFindLegion()
    {
        SetPanelPrefabPath("UI/Legion/PanelFindLegion");
        AddPreLoadRes("UI/Legion/PanelFindLegion", EResType.UI);
    }
}
