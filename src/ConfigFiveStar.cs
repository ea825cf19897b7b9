/// <summary>
/// Config table of ConfigFiveStarLine rows; its constructor hands ConfigBase "ID".
/// </summary>
public class ConfigFiveStar : ConfigBase<ConfigFiveStarLine>
{
    private ConfigFiveStar()
        : base("ID")
    {
    }
}
