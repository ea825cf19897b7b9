/// <summary>An actor of the fight, in the order toc_fight_join and toc_fight_game_info read it.</summary>
public class p_fight_role {
    public int id;
    public long pid;
    public int icon;
    /// <summary>
    /// pos is a float array, not a Vector3 as in toc_fight_actor_die, so its length comes from the
    /// data and is not fixed at three.
    /// </summary>
    public float[] pos;
    /// <summary>
    /// life, god_end and immune have the same names and int types as the single fields sent by
    /// toc_fight_actor_life, toc_fight_actor_god_end and toc_fight_actor_immune.
    /// </summary>
    public int life;
    public int last_armor;
    public int last_damage_time;
    public int last_act_time;
    public int god_end;
    public int state;
    public int camp;
    public string name;
    public int mvp;
    public int gold_ace;
    public int silver_ace;
    public int immune;
    public int actor_type;
    public p_fight_prop prop;
    public p_actor_buff_toc[] buff_list;
    public int praised;
    public int vip_level;
    public int level;
    public int kill;
    public int round_kill;
    public int death;
    public int score;
    public int king_cur_seq;
    public int king_cur_weapon_kill;
    public int honor;
    public int sacred_weapon_id;
    public string area;
    public int start_camp;
}
