/// <summary>A legion in the legion list, in the order toc_legion_get_list reads it.</summary>
public class p_legion_info_toc {
    public long legion_id;
    public string name;
    public string leader_name;
    public int member_cnt;
    public int activeness;
    public int corps_cnt;
    public int capacity;
}
