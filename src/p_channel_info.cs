/// <summary>One channel of the channel list and how full it is.</summary>
public class p_channel_info {
    public int id;
    public string typ;
    public string subtyp;
    public int player_cnt;
    public int player_max;
}
