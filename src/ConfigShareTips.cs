/// <summary>
/// Config table of ConfigShareTipsLine rows, passing "ShareType" to ConfigBase.
/// </summary>
public class ConfigShareTips : ConfigBase<ConfigShareTipsLine>
{
	private ConfigShareTips()
        : base("ShareType")
    {
	}
}
