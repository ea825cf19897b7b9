/// <summary>
/// Config table of TDSKillInfo rows, passing "ID" to ConfigBase.
/// </summary>
public class ConfigSkill : ConfigBase<TDSKillInfo>
{
	public ConfigSkill()
        : base("ID")
    {
	}
}
