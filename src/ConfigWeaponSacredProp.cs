/// <summary>
/// Config table of ConfigWeaponSacredPropLine rows; its constructor hands ConfigBase "ID".
/// </summary>
public class ConfigWeaponSacredProp : ConfigBase<ConfigWeaponSacredPropLine>
{
    private ConfigWeaponSacredProp()
        : base("ID")
    {
    }
}
