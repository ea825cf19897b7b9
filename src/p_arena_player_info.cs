
/// <summary>
/// Plain data record for one arena player, filled by toc_fight_arena_begin_info.Load.
/// </summary>
public class p_arena_player_info {
    public int actor_id;
    public int camp;
    public int order;
    public p_arena_player_info() {
    }
}
