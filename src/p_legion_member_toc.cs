/// <summary>A legion member, in the order the legion messages read it.</summary>
public class p_legion_member_toc {
    public long id;
    public int icon;
    public string name;
    public int level;
    public int vip_level;
    public long corps_id;
    public string corps_name;
    public int member_type;
    public int handle;
    public int logout_time;
}
