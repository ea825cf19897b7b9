/// <summary>A room of a room list, in the order toc_player_subtype_room_list reads it.</summary>
public class p_room_info {
    public int id;
    public string name;
    public long leader_id;
    public string leader;
    public int leader_hero;
    public string leader_device;
    public int map;
    public string rule;
    public int player_count;
    public int max_player;
    public int spectators_count;
    public bool fight;
    public bool password;
    public int cur_round;
    public int max_round;
    public int level;
    public int state;
    public int level_limit;
    public int vip_level;
}
