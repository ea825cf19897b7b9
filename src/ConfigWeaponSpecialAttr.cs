/// <summary>
/// Config table of ConfigWeaponSpecialAttrLine rows; its constructor hands ConfigBase "ID".
/// </summary>
public class ConfigWeaponSpecialAttr : ConfigBase<ConfigWeaponSpecialAttrLine>
{
    private ConfigWeaponSpecialAttr()
        : base("ID")
    {
    }
}
