/// <summary>
/// Config table of ConfigRandEquipLine rows, passing "Id" to ConfigBase.
/// </summary>
public class ConfigRandEquip : ConfigBase<ConfigRandEquipLine>
{
	private ConfigRandEquip()
        : base("Id")
    {
	}
}
