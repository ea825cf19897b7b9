/// <summary>
/// Config table of ConfigOneDollarTreasureLine rows, passing the "ID" field name to ConfigBase.
/// </summary>
public class ConfigOneDollarTreasure : ConfigBase<ConfigOneDollarTreasureLine>
{
	public ConfigOneDollarTreasure()
        : base("ID")
    {
	}
}
