/// <summary>A player in a room, in the order toc_room_info reads it.</summary>
public class p_player_info {
    public long id;
    public int pos;
    public string name;
    public int vip_level;
    public int icon;
    public int level;
    public bool fight;
    public bool ready;
    public int mvp;
    public int gold_ace;
    public int silver_ace;
    public int honor;
    public p_title_info[] titles;
    public int hero_type;
    public string area;
}
