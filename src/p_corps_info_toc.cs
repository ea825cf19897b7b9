/// <summary>A corps in a corps list, in the order the list messages read it.</summary>
public class p_corps_info_toc {
    public long corps_id;
    public string corps_name;
    public long leader_id;
    public string leader_name;
    public int member_cnt;
    public int level;
    public int max_member;
    public int fighting;
    public int enter_level;
    public int logo_pannel;
    public int logo_icon;
    public int logo_color;
}
