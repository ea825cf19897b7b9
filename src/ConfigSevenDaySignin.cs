/// <summary>
/// Config table of ConfigSevenDaySigninLine rows, passing "ID" to ConfigBase.
/// </summary>
public class ConfigSevenDaySignin : ConfigBase<ConfigSevenDaySigninLine>
{
    private ConfigSevenDaySignin()
        : base("ID")
    {

    }
}
