/// <summary>Legion log; PanelLegion opens it.</summary>
public class PanelLegionLog : BasePanel
{
    public PanelLegionLog()
    {
        SetPanelPrefabPath("UI/Legion/PanelLegionLog");
        AddPreLoadRes("UI/Legion/PanelLegionLog", EResType.UI);
    }
}
