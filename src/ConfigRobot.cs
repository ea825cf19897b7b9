/// <summary>
/// Config table of ConfigRobotLine rows, passing "ID" to ConfigBase.
/// </summary>
public class ConfigRobot : ConfigBase<ConfigRobotLine>
{
    private ConfigRobot():base("ID")
    {

    }
}
