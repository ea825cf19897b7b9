/// <summary>A player in the game result, in the order toc_fight_game_result reads it.</summary>
public class p_result_player {
    public int death;
    public string name;
    public int mvp;
    public int score;
    /// <summary>
    /// player_id is a long while actor_id is an int, and game_time is the only float here.
    /// </summary>
    public long player_id;
    public int praised_cnt;
    public float game_time;
    public int actor_id;
    public int level;
    public int camp;
    public int silver_ace;
    public int honor;
    public int icon;
    public int gold_ace;
    public int kill;
    public int vip_level;
    public int rescue_times;
    public int revive_times;
    public int honor2add;
    /// <summary>
    /// item_list is the only array field; its element count comes from the data.
    /// </summary>
    public ItemInfo[] item_list;
    public int hero_type;
    public int chenghao;
    public string area;
    public int spy_cnt;
    public int spy_win;
}
