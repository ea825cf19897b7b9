/// <summary>Creates a legion; PanelLegion opens it.</summary>
public class PanelLegionCreate : BasePanel
{
    public PanelLegionCreate()
    {
        SetPanelPrefabPath("UI/Legion/PanelLegionCreate");
        AddPreLoadRes("UI/Legion/PanelLegionCreate", EResType.UI);
    }
}
