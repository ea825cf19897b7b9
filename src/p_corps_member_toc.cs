/// <summary>A corps member, in the order the corps messages read it.</summary>
public class p_corps_member_toc {
    public long id;
    public string name;
    public int icon;
    public int level;
    public int vip_level;
    public int logout_time;
    public int qualifying_win;
    public int member_type;
    public int fighting;
    public int week_fighting;
    public int handle;
    public int sex;
    public int hero_type;
}
