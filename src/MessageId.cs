/// <summary>
/// Message ids named for [MessageHandle], as NetLayer registers them.
/// </summary>
public static class MessageId
{
    public const int TOC_PLAYER_VIP_WEEKLY_GIFT_STATE = 131256;
    public const int TOC_PLAYER_VIP_GET_WEEKLY_GIFT = 131257;
}
