/// <summary>
/// Sends event requests (share info, lottery, lottery rank, point exchange) through NetLayer and
/// copies the lottery reply's free_times into the "LotteryFree" bubble, writing only when the value
/// changed. TosLottery with a positive action first resets the lottery temporary-added item record.
/// </summary>
class EventModel : Singleton<EventModel>
{
    public string share_url;
    public string share_qcode_url;

    public void TosGetShareData()
    {
        NetLayer.Send(new tos_player_cash_gain_info { });
    }

    public void TosLottery(int action = 0)
    {
        if (action > 0)
        {
            ItemDataManager.ResetTempAddedRecord(ItemDataManager.UPDATE_REASON_LOTTERY);
        }
        NetLayer.Send(new tos_player_lottery { lottery_type = action });
    }

    public void TosGetLotteryRank()
    {
        NetLayer.Send(new tos_player_get_lottery_rank { });
    }

    public void TosExchangePoints(int op_code)
    {
        NetLayer.Send(new tos_player_exchange_points { op_code = op_code });
    }

    [MessageHandle(SCProtoName.TOC_PLAYER_LOTTERY)]
    static void Toc_player_lottery(toc_player_lottery data)
    {
        if(BubbleManager.GetBubble("LotteryFree")!=data.free_times)
        {
            BubbleManager.SetBubble("LotteryFree", data.free_times);
        }
    }
}
