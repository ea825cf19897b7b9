using System.Collections.Generic;

/// <summary>
/// The player's hero cards (normal, super, legend; each until its end time) and the hero cards of
/// the mall: MallCardArray holds the mall lines of the cards, card type 1 first.
/// </summary>
public static class HeroCardDataManager
{
    private const int SECONDS_PER_DAY = 86400;

    /// <summary>Card names by type - 1.</summary>
    public static readonly string[] HeroNameArray = { "Карта героя", "Суперкарта героя", "Легендарная карта героя" };

    /// <summary>Mall line ids of the hero cards, by type - 1 (the cards' items in id order).</summary>
    public static int[] MallCardArray = new int[0];

    private static p_hero_card_info[] m_cards = new p_hero_card_info[0];
    /// <summary>When the daily card reward was last taken.</summary>
    public static int m_rewardTime;

    public static void Init()
    {
        m_cards = new p_hero_card_info[0];
        m_rewardTime = 0;
        List<ConfigMallLine> cards = new List<ConfigMallLine>();
        foreach (ConfigMallLine line in ConfigManager.GetConfig<ConfigMall>().m_dataArr)
        {
            if (ItemDataManager.ItemIsHeroCard(line.ItemId))
            {
                cards.Add(line);
            }
        }
        cards.Sort((a, b) => a.ItemId.CompareTo(b.ItemId));
        MallCardArray = new int[cards.Count];
        for (int i = 0; i < cards.Count; i++)
        {
            MallCardArray[i] = cards[i].ID;
        }
    }

    /// <summary>The player's best card that has not run out.</summary>
    public static EnumHeroCardType getHeroMaxCardType()
    {
        return getHeroCardTypeByCardInfo(m_cards);
    }

    /// <summary>The best card of a list that has not run out; none for an empty list.</summary>
    public static EnumHeroCardType getHeroCardTypeByCardInfo(p_hero_card_info[] cards)
    {
        int best = 0;
        if (cards != null)
        {
            int now = TimeUtil.GetNowTimeStamp();
            for (int i = 0; i < cards.Length; i++)
            {
                if (cards[i] != null && cards[i].end_time > now && cards[i].hero_type > best)
                {
                    best = cards[i].hero_type;
                }
            }
        }
        return (EnumHeroCardType)best;
    }

    /// <summary>
    /// The price of a card of type for time days, less what is left of a lower card the player
    /// holds: its daily price times its days left (at most time).
    /// </summary>
    public static int getUpCost(EnumHeroCardType type, int price, int time)
    {
        EnumHeroCardType owned = getHeroMaxCardType();
        if (owned == EnumHeroCardType.none || owned >= type)
        {
            return price;
        }
        int index = (int)owned - 1;
        ConfigMallLine ownedLine = index < MallCardArray.Length ? ConfigManager.GetConfig<ConfigMall>().GetLine(MallCardArray[index]) : null;
        if (ownedLine == null || ownedLine.Price.Length == 0 || ownedLine.Price[0].time <= 0)
        {
            return price;
        }
        int endTime = 0;
        for (int i = 0; i < m_cards.Length; i++)
        {
            if (m_cards[i].hero_type == (int)owned && m_cards[i].end_time > endTime)
            {
                endTime = m_cards[i].end_time;
            }
        }
        float daysLeft = (endTime - TimeUtil.GetNowTimeStamp()) / (float)SECONDS_PER_DAY;
        if (time > 0 && daysLeft > time)
        {
            daysLeft = time;
        }
        int credit = (int)(daysLeft * ownedLine.Price[0].price / ownedLine.Price[0].time);
        return price - credit > 0 ? price - credit : 0;
    }

    static void Toc_player_hero_card_data(toc_player_hero_card_data proto)
    {
        m_cards = proto.cards ?? new p_hero_card_info[0];
        m_rewardTime = proto.reward_time;
    }
}
