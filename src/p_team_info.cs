/// <summary>A team of a recorded fight, in the order toc_record_history_list reads it.</summary>
public class p_team_info {
    public string name;
    public string corps_name;
    public int icon;
    public int logo_pannel;
    public int logo_icon;
    public int logo_color;
    public int camp;
    public int win;
    public int kill;
    public p_team_role[] roles;
}
