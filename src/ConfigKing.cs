/// <summary>
/// Config table whose rows are TDGunKingRule; its constructor hands ConfigBase "ID".
/// </summary>
public class ConfigKing : ConfigBase<TDGunKingRule>
{
    private ConfigKing()
        : base("ID")
    {
    }
}
