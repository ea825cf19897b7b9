/// <summary>A friend, fan or blacklisted player, in the order the friend messages read it.</summary>
public class p_friend_data {
    public long id;
    public string name;
    public int sex;
    public int icon;
    public int honor;
    public int vip_level;
    public int level;
    public int handle;
    public int channel;
    public int room;
    public int team;
    public int mvp;
    public int gold_ace;
    public int silver_ace;
    public bool fight;
    public int logout_time;
    public p_hero_card_info[] hero_cards;
    public p_title_info[] set_titles;
}
