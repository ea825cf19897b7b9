/// <summary>
/// Config table of ConfigQuickStartTypeLine rows, passing the "Type" field name to ConfigBase.
/// </summary>
public class ConfigQuickStartType : ConfigBase<ConfigQuickStartTypeLine>
{
	private ConfigQuickStartType()
        : base("Type")
    {
	}
}
