/// <summary>
/// ConfigBase over ConfigEquipBagLine rows, given "ID"; private constructor only.
/// </summary>
public class ConfigEquipBag : ConfigBase<ConfigEquipBagLine>
{
    private ConfigEquipBag()
        : base("ID")
    {
    }
}
