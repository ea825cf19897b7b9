/// <summary>
/// Config table of ConfigItemBulletLine rows; its constructor hands ConfigBase "ID".
/// </summary>
public class ConfigItemBullet : ConfigBase<ConfigItemBulletLine>
{
    private ConfigItemBullet()
        : base("ID")
    {
    }
}
