/// <summary>
/// Config table of ConfigSceneItemLine rows, passing "ID" to ConfigBase.
/// </summary>
public class ConfigSceneItem : ConfigBase<ConfigSceneItemLine>
{
	private ConfigSceneItem()
        : base("ID")
    {
	}
}
