/// <summary>A master or apprentice, in the order the master messages read it.</summary>
public class p_master_base_info_toc {
    public long id;
    public string name;
    public int sex;
    public int icon;
    public int honor;
    public int vip_level;
    public int level;
    public int handle;
    public int room;
    public int team;
    public int mvp;
    public int gold_ace;
    public int silver_ace;
    public bool fight;
}
