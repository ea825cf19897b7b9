// PanelLotteryNew: lottery type numbering and the cost lines of ConfigNewLotteryCost.
using System;

public partial class PanelLotteryNew
{
    // Lottery types count from 1 in the order of MONEYTYPESTRING, as getNewLotteryCfgByReward reads them.
    private int getTypeByMoneyTypeString(int index)
    {
        return index + 1;
    }

    // The cost line of `time` draws of a lottery type; its Items are the gift added to each draw.
    private ConfigNewLotteryCostLine addItemByTime(int type, int time)
    {
        if (type < 1 || type > MONEYTYPESTRING.Length)
            return null;
        return ConfigManager.GetConfig<ConfigNewLotteryCost>().GetbyCountAndType(time, MONEYTYPESTRING[type - 1]);
    }

    // Stones that `time` draws cost; the diamond wheel's price steps up with the prizes already won.
    private int getTypeCostByTime(int type, int time, int hadGotNum = 0)
    {
        ConfigNewLotteryCostLine line = addItemByTime(type, time);
        if (line == null || line.Cost == null || line.Cost.Length == 0)
            return 0;
        return line.Cost[Math.Min(hadGotNum, line.Cost.Length - 1)];
    }
}
