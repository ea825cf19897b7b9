/// <summary>
/// Row for one sign-in ID with a Reward string and a VipReward string.
/// </summary>
public class ConfigSevenDaySigninLine
{
    public int ID;
    public string Reward;
    public string VipReward;
}
