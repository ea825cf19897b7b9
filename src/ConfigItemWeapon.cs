/// <summary>
/// Config table of ConfigItemWeaponLine rows; its constructor hands ConfigBase "ID".
/// </summary>
public class ConfigItemWeapon : ConfigBase<ConfigItemWeaponLine>
{
    private ConfigItemWeapon()
        : base("ID")
    {
    }
}
