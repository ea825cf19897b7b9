/// <summary>Exchanges one lottery currency for another; PanelLotteryNew opens it with the exchange type.</summary>
public class PanelLotteryExchange : BasePanel
{
    public PanelLotteryExchange()
    {
        SetPanelPrefabPath("UI/LotteryNew/PanelLotteryExchange");
        AddPreLoadRes("UI/LotteryNew/PanelLotteryExchange", EResType.UI);
    }
}
