/// <summary>A corps of the legion, in the order the legion messages read it.</summary>
public class p_legion_corps_toc {
    public long corps_id;
    public string name;
    public long leader_id;
    public string leader_name;
    public int leader_icon;
    public int member_cnt;
    public int logo_pannel;
    public int logo_icon;
    public int logo_color;
    public int enter_time;
    public int legion_post;
}
