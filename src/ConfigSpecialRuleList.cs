/// <summary>
/// Config table of ConfigSpecialRuleListLine rows, passing "MatchRule" to ConfigBase.
/// </summary>
public class ConfigSpecialRuleList : ConfigBase<ConfigSpecialRuleListLine>
{
	public ConfigSpecialRuleList()
        : base("MatchRule")
    {
	}
}
