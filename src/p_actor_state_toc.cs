/// <summary>State of one actor, in the order toc_fight_actor_state reads it.</summary>
public class p_actor_state_toc {
    public int id;
    public int life;
    public float[] pos;
    public int state;
    public int camp;
    public int god_end;
    public int immune;
    public int actor_type;
    public int fight_level;
    public p_actor_buff_toc[] buff_list;
}
