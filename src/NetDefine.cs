/// <summary>
/// Message ids named for [Net.NetProcessAttribute], as NetLayer registers them.
/// </summary>
public static class NetDefine
{
    public enum Id
    {
        toc_player_err_msg = 131075,
        toc_player_game_time_today = 131195,
        toc_player_anti_addiction = 131196,
    }
}
