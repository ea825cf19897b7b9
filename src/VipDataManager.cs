/// <summary>
/// A lazily created singleton that tracks the weekly VIP gift state. GetWeeklyGift sends a claim
/// only when the player has a VIP level and the cached state is 0, and the two message handlers
/// refresh that state and show the claimed rewards. It also maps a VIP level to cosmetic ids from
/// the VIP config, returning 0 for unknown levels.
/// </summary>
class VipDataManager
{

    private const int GIFT_NOT_GET = 0;
    private const int GIFT_ALREADY_GET = 1;

    private static VipDataManager m_instance;
    public static VipDataManager Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new VipDataManager();
            }
            return m_instance;
        }
    }

    /// <summary>
    /// Starts as not claimed until a state reply arrives. It is then overwritten by proto.state, so
    /// any value other than 0 blocks claiming.
    /// </summary>
    private int m_giftState = GIFT_NOT_GET;

    public bool CanGetWeeklyGift()
    {
        int vipLvl = PlayerSystem.roleData.vip_level;
        return vipLvl > 0 && m_giftState == GIFT_NOT_GET;
    }

    public void GetWeeklyGift()
    {
        if (CanGetWeeklyGift())
        {
            NetLayer.Send(new tos_player_vip_get_weekly_gift());
        }
    }

    public void ReqWeeklyGiftStatus()
    {
        NetLayer.Send(new tos_player_vip_weekly_gift_state());
    }

    [MessageHandle(MessageId.TOC_PLAYER_VIP_GET_WEEKLY_GIFT)]
    private static void Toc_player_vip_get_weekly_gift(toc_player_vip_get_weekly_gift proto)
    {
        // After a claim response the state is requested again so the cached flag updates. The
        // rewards shown come from the current level's config gift bag, not from the response.
        Instance.ReqWeeklyGiftStatus();

        ConfigVipLine vipData = ConfigManager.GetConfig<ConfigVip>().GetLine(PlayerSystem.roleData.vip_level);
        if (vipData == null) return;
        ConfigGiftBagLine gift = ConfigManager.GetConfig<ConfigGiftBag>().GetLine(vipData.WeeklyGifts);
        if (gift == null) return;
        ItemInfo[] retItems = gift.GiftList;
        PanelRewardItemTipsWithEffect.DoShow(retItems, true);
    }

    [MessageHandle(MessageId.TOC_PLAYER_VIP_WEEKLY_GIFT_STATE)]
    private static void Toc_player_vip_weekly_gift_state(toc_player_vip_weekly_gift_state proto)
    {
        // Updates the cache, refreshes PanelVipReward if it is open, and dispatches
        // "ui_bubble_change".
        Instance.m_giftState = proto.state;
        if (UIManager.IsOpen<PanelVipReward>())
        {
            UIManager.GetPanel<PanelVipReward>().UpdateView();
        }
        GameDispatcher.Dispatch("ui_bubble_change");
    }

    public int GetRoomColorHeroCard(int vipLvl)
    {
        ConfigVipLine vip = ConfigManager.GetConfig<ConfigVip>().GetLine(vipLvl);
        if (vip != null)
        {
            return vip.RoomColor;
        }
        return 0;
    }

    public int GetFaceHeroCard(int vipLvl)
    {
        ConfigVipLine vip = ConfigManager.GetConfig<ConfigVip>().GetLine(vipLvl);
        if (vip != null)
        {
            return vip.Face;
        }
        return 0;
    }

    public int GetChatBgHeroCard(int vipLvl)
    {
        ConfigVipLine vip = ConfigManager.GetConfig<ConfigVip>().GetLine(vipLvl);
        if (vip != null)
        {
            return vip.ChatBg;
        }
        return 0;
    }

    public int GetHeadBgHeroCard(int vipLvl)
    {
        // Level 0 returns 0 without a config lookup, unlike the other three getters.
        if (vipLvl == 0) return 0;
        ConfigVipLine vip = ConfigManager.GetConfig<ConfigVip>().GetLine(vipLvl);
        if (vip != null)
        {
            return vip.HeadBg;
        }
        return 0;
    }
}
