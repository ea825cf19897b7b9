/// <summary>First-time legion introduction; PanelHallBattle opens it.</summary>
public class PanelLegionFirst : BasePanel
{
    public PanelLegionFirst()
    {
        SetPanelPrefabPath("UI/Legion/PanelLegionFirst");
        AddPreLoadRes("UI/Legion/PanelLegionFirst", EResType.UI);
    }
}
