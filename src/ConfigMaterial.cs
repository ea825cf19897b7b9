/// <summary>
/// Config table of ConfigMaterialLine rows; its constructor hands ConfigBase "ID".
/// </summary>
public class ConfigMaterial : ConfigBase<ConfigMaterialLine>
{
    private ConfigMaterial()
        : base("ID")
    {
    }
}
