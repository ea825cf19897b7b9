/// <summary>Exchanges lottery points for items; PanelLottery opens it.</summary>
public class PanelExchangePoints : BasePanel
{
    public PanelExchangePoints()
    {
        SetPanelPrefabPath("UI/Event/PanelExchangePoints");
        AddPreLoadRes("UI/Event/PanelExchangePoints", EResType.UI);
    }
}
