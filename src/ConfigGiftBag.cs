/// <summary>
/// Config table of ConfigGiftBagLine rows; its constructor hands ConfigBase "ID".
/// </summary>
public class ConfigGiftBag : ConfigBase<ConfigGiftBagLine>
{
    private ConfigGiftBag()
        : base("ID")
    {
    }
}
