/// <summary>
/// Config table of ConfigMissionLine rows; its constructor hands ConfigBase "ID".
/// </summary>
public class ConfigMission : ConfigBase<ConfigMissionLine>
{
    private ConfigMission()
        : base("ID")
    {
    }
}
