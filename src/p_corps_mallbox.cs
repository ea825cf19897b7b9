/// <summary>A corps mall box and its highest bid, in the order toc_corps_enter_mall reads it.</summary>
public class p_corps_mallbox {
    public int box_id;
    public int mall_id;
    public int item_count;
    public bool can_use;
    public int highest_bidder_id;
    public string highest_bidder_name;
    public int highest_bid;
}
