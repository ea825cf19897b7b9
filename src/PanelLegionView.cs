/// <summary>Another legion's details; PanelLegion opens it.</summary>
public class PanelLegionView : BasePanel
{
    public PanelLegionView()
    {
        SetPanelPrefabPath("UI/Legion/PanelLegionView");
        AddPreLoadRes("UI/Legion/PanelLegionView", EResType.UI);
    }
}
