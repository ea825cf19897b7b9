/// <summary>
/// Message ids named for [MessageHandle], as NetLayer registers them.
/// </summary>
public static class SCProtoName
{
    public const int TOC_CORPS_APPLY_ENTER = 458758;
    public const int TOC_CORPS_GETLOTTERYCOUNTS = 458776;
    public const int TOC_CORPS_ENTER_MALL = 458781;
    public const int TOC_CORPS_MISSION_DATA = 458784;
    public const int TOC_CORPS_NOTIFY_MISSION = 458785;
    public const int TOC_CORPS_GET_ACTIVENESS_REWARD = 458786;
    public const int TOC_PLAYER_LOTTERY = 131139;
}
