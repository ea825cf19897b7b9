/// <summary>Buys an item in instalments; PanelDepot and ItemMallRender open it.</summary>
public class PanelBuyInstallment : BasePanel
{
    public PanelBuyInstallment()
    {
        SetPanelPrefabPath("UI/Package/PanelBuyInstallment");
        AddPreLoadRes("UI/Package/PanelBuyInstallment", EResType.UI);
    }
}
