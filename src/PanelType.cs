/// <summary>
/// Panels named to WatchVideoHelper: the ones that may still be opened while a fight video plays.
/// </summary>
public enum PanelType
{
    CHAT,
    CHATTING,
    FRIEND_CHAT_PANEL,
}
