/// <summary>
/// Config table whose rows are TDWeaponAwakenProp; its constructor hands ConfigBase "Id".
/// </summary>
public class ConfigWeaponAwakenProp : ConfigBase<TDWeaponAwakenProp>
{
    private ConfigWeaponAwakenProp()
        : base("Id")
    {
    }
}
