/// <summary>
/// Config table of ConfigPhasedPurchaseLine rows, passing the "ID" field name to ConfigBase.
/// </summary>
public class ConfigPhasedPurchase : ConfigBase<ConfigPhasedPurchaseLine>
{
	private ConfigPhasedPurchase()
        : base("ID")
    {
	}
}
