/// <summary>The item bag; PanelDepot shows it.</summary>
public class PanelPackage : BasePanel
{
    public PanelPackage()
    {
        SetPanelPrefabPath("UI/Package/PanelPackage");
        AddPreLoadRes("UI/Package/PanelPackage", EResType.UI);
    }
}
