/// <summary>A legion war fighter, in the order toc_legionwar_fighter_ranks reads it.</summary>
public class p_legionwar_fighter {
    public long player_id;
    public int legion_id;
    public string name;
    public int level;
    public int icon;
    public string corps_name;
    public int contribution;
    public int position;
}
