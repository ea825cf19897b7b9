/// <summary>Strengthen level, state, experience and awakening of one weapon.</summary>
public class p_weapon_strength_info_toc {
    public int weapon_id;
    public int level;
    public int state;
    public int cur_exp;
    public p_awaken_data awaken_data;
}
