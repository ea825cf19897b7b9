/// <summary>
/// Config table of ConfigTalentExchangeLine rows, passing "Talent" to ConfigBase.
/// </summary>
public class ConfigTalentExchange : ConfigBase<ConfigTalentExchangeLine>
{    
    public ConfigTalentExchange()

        : base("Talent")

    {

    }

}
