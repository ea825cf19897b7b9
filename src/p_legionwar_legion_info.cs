/// <summary>A legion's legion war record, in the order toc_legionwar_data reads it.</summary>
public class p_legionwar_legion_info {
    public int id;
    public int battle;
    public int death;
    public int win;
    public int capture;
    public int cur_fighter;
    public int cur_battles;
    public int mass_order;
    public int mass_order_time;
}
