/// <summary>
/// Welfare figures shared between panels: the sign-in vouchers this month's sign-in reward gives
/// (signVoucher) and how many of them are already taken today (signVoucherGet); the online-time
/// rewards' state goes to the hall's clock and the open PanelOnlineReward, the level rewards' to the
/// open PanelSubWelfare.
/// </summary>
public class WelfareDataManger
{
    private static WelfareDataManger s_singleton;

    public static int signVoucher;
    public static int signVoucherGet;

    public static WelfareDataManger singleton
    {
        get
        {
            if (s_singleton == null)
            {
                s_singleton = new WelfareDataManger();
            }
            return s_singleton;
        }
    }

    static void Toc_player_welfare_data(toc_player_welfare_data proto)
    {
        PanelHallBattle hall = UIManager.GetPanel<PanelHallBattle>();
        if (hall != null)
        {
            hall.UpdateOnlineReward(proto.data);
        }
        PanelOnlineReward panel = UIManager.GetPanel<PanelOnlineReward>();
        if (panel != null && panel.IsOpen())
        {
            panel.UpdateView(proto.data);
        }
        PanelSubWelfare page = UIManager.GetPanel<PanelSubWelfare>();
        if (page != null && page.IsOpen())
        {
            page.UpdateView(proto.data);
        }

        // An online (or level) reward that is reached but not taken yet lights the hall's welfare badge.
        bool canGet = false;
        bool levelCanGet = false;
        ConfigWelfareReward config = ConfigManager.GetConfig<ConfigWelfareReward>();
        for (int i = 0; i < proto.data.welfare_list.Length; i++)
        {
            ConfigWelfareRewardLine line = config.GetLine(i + 1);
            if (line != null && line.RewardCond == "online" && proto.data.welfare_list[i] == (int)PanelSubWelfare.WelfareState.Complete)
            {
                canGet = true;
            }
            if (line != null && line.Tag == PanelSubWelfare.WelfareTag.Level && proto.data.welfare_list[i] == (int)PanelSubWelfare.WelfareState.Complete)
            {
                levelCanGet = true;
            }
        }
        BubbleManager.SetBubble("WelfareOnlineReward", canGet);
        BubbleManager.SetBubble("WelfareLevelReward", levelCanGet);
    }
}
