/// <summary>A corps applying to the legion, in the order the legion messages read it.</summary>
public class p_legion_apply_toc {
    public long corps_id;
    public string name;
    public long leader_id;
    public string leader_name;
    public int member_cnt;
    public int fighting;
    public int logo_pannel;
    public int logo_icon;
    public int logo_color;
}
