/// <summary>
/// Config table of ConfigTemplateLine rows, passing "key" to ConfigBase.
/// </summary>
public class ConfigTemplate : ConfigBase<ConfigTemplateLine> 
{
	private ConfigTemplate()
        : base("key")
    {
	}
}
