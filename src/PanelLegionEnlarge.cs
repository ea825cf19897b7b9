/// <summary>Enlarges the legion; ItemMrbCorpsInfo opens it.</summary>
public class PanelLegionEnlarge : BasePanel
{
    public PanelLegionEnlarge()
    {
        SetPanelPrefabPath("UI/Legion/PanelLegionEnlarge");
        AddPreLoadRes("UI/Legion/PanelLegionEnlarge", EResType.UI);
    }
}
