/// <summary>
/// Holds an item's ID, count and day value, and turns a time limit into days with hours and minutes
/// packed into the fraction.
/// </summary>
public class ItemInfo
{
    public int ID;             // 物品：道具ID,装备ID;流光碎片：niticeID
    public int cnt;            // 物品：物品数量;流光碎片：不读
    public float day;          // 物品：默认0;流光碎片：前两位表示剩余天数,中间0,后四位表示小时的小数部分
    public static float TimeLimitToTime(uint timeLimit)
    {
        System.DateTime a = TimeUtil.GetNowTime();
        System.DateTime b = TimeUtil.GetTime(timeLimit);
        System.TimeSpan c = b - a;
        float time = 0;
        // 3 days 5 hours 30 minutes left gives 3 + 0.05 + 0.003 = 3.053.
        time = c.Days + c.Hours * 0.01f + c.Minutes * 0.0001f;
        return (time);
    }
}

/// <summary>
/// 角色的BUFF信息
/// </summary>
public class BuffInfo : ItemInfo
{
    /// <summary>
    /// buff名称
    /// </summary>
    public string buff_name;
    /// <summary>
    /// 图标名称
    /// </summary>
    public string icon;
}
