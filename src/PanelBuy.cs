/// <summary>Buys a mall line; opened with the line (and the shop context) from the mall, depot and battle shops.</summary>
public class PanelBuy : BasePanel
{
    public PanelBuy()
    {
        SetPanelPrefabPath("UI/Package/PanelBuy");
        AddPreLoadRes("UI/Package/PanelBuy", EResType.UI);
    }
}
