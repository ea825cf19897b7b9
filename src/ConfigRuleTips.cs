/// <summary>
/// 
/// 游戏开始提示
/// 
/// </summary>
public class ConfigRuleTips : ConfigBase<ConfigRuleTipeLine>
{
    /// <summary>
    /// 构造函数
    /// </summary>
    public ConfigRuleTips()
        : base("ruleName")
    { }
}
