/// <summary>
/// Config table of ConfigWeaponSacredBagPropLine rows; its constructor hands ConfigBase "ID".
/// </summary>
public class ConfigWeaponSacredBagProp : ConfigBase<ConfigWeaponSacredBagPropLine>
{
    private ConfigWeaponSacredBagProp()
        : base("ID")
    {
    }
}
