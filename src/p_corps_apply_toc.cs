/// <summary>A player applying to join the corps, in the order the corps messages read it.</summary>
public class p_corps_apply_toc {
    public long id;
    public string name;
    public int icon;
    public int level;
    public int vip_level;
    public int logout_time;
    public int qualifying_win;
    public int handle;
}
