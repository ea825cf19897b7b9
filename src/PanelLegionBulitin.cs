/// <summary>Legion notice board; PanelLegion opens it.</summary>
public class PanelLegionBulitin : BasePanel
{
    public PanelLegionBulitin()
    {
        SetPanelPrefabPath("UI/Legion/PanelLegionBulitin");
        AddPreLoadRes("UI/Legion/PanelLegionBulitin", EResType.UI);
    }
}
