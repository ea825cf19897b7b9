/// <summary>Another corps' details; the rank list and PanelLegion open it.</summary>
public class PanelCorpsView : BasePanel
{
    public PanelCorpsView()
    {
        SetPanelPrefabPath("UI/Corps/PanelCorpsView");
        AddPreLoadRes("UI/Corps/PanelCorpsView", EResType.UI);
    }
}
