public class ConfigEventList : ConfigBase<ConfigEventListLine>
{
    /// <summary>
    /// The lottery discount event, the same line PanelHallBattle shows the discount time of.
    /// </summary>
    public const int LOTTERY_EVENT_ID = 1661;

    private ConfigEventList()
        : base("Id")
    {
    }

    /// <summary>
    /// True while now is within the lottery event's TimeStart..TimeEnd (timestamps, both included).
    /// </summary>
    public bool IsInLotteryEvent()
    {
        ConfigEventListLine line = GetLine(LOTTERY_EVENT_ID);
        int start, end;
        if (line == null || !int.TryParse(line.TimeStart, out start) || !int.TryParse(line.TimeEnd, out end))
            return false;
        int now = TimeUtil.GetNowTimeStamp();
        return now >= start && now <= end;
    }
}
