/// <summary>
/// 
/// 游戏开始提示行
/// 
/// </summary>
public class ConfigRuleTipeLine
{
    /// <summary>
    /// 规则类型名称
    /// </summary>
    public string ruleName;

    /// <summary>
    /// 提示语
    /// </summary>
    public string ruleTips;

    /// <summary>
    /// 频道类型
    /// </summary>
    public ChannelTypeEnum channel;
}
