/// <summary>
/// Config table of ConfigMonthlySignInLine rows; its constructor hands ConfigBase "ID".
/// </summary>
public class ConfigMonthlySignIn : ConfigBase<ConfigMonthlySignInLine>
{
    private ConfigMonthlySignIn()
        : base("ID")
    {
    }
}
