/// <summary>
/// Which button a click log (tos_player_log_misc.log_typ) reports.
/// </summary>
public enum EClickType
{
    CLICK_WEIXIN_SHARE = 1,
    CLICK_FIVESTAR = 5,
}
