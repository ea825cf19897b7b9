/// <summary>
/// Chat channels (toc_player_chat_msg.channel). Channels start at 1 (MockChatMsg never sends less);
/// NetChatData's test offline messages use 3 and 4 for the per-player friend and private channels.
/// The megaphone is the tip channel (shown with ShowLaba); the legion's channel is the faction one.
/// </summary>
public enum CHAT_CHANNEL
{
    CC_LOCALSERVER = 1,
    CC_CORPS = 2,
    CC_FRIEND = 3,
    CC_PRIVATE = 4,
    CC_TIP = 5,
    CC_LABA = 5,
    CC_CROSSSERVER = 6,
    CC_CRSSERVER = 6,
    CC_FACTION = 7,
    CC_LEGION = 7,
}
