/// <summary>
/// Config table of ConfigRuleIntroLine rows, passing "RuleTarget" to ConfigBase.
/// </summary>
public class ConfigRuleIntro : ConfigBase<ConfigRuleIntroLine>
{
    private ConfigRuleIntro()
        : base("RuleTarget")
    {

    }

}
