/// <summary>
/// Config table of TDRecharge rows, passing the "ID" field name to ConfigBase.
/// </summary>
public class ConfigRecharge : ConfigBase<TDRecharge> 
{
	public ConfigRecharge()
        : base("ID")
    {
	}
}
