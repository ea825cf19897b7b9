/// <summary>A player of a recorded team, in the order toc_record_history_list reads it.</summary>
public class p_team_role {
    public long player_id;
    public int icon;
    public int level;
    public string name;
    public int corps_id;
    public string corps_name;
    public int honor;
}
