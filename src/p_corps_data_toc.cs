/// <summary>The whole corps, in the order toc_corps_data reads it.</summary>
public class p_corps_data_toc {
    /// <summary>
    /// corps_id and legion_id are long, while create_time is an int. A new field also needs its
    /// read at the matching position in toc_corps_data, or every later field is misread.
    /// </summary>
    public long corps_id;
    public long legion_id;
    public int level;
    public int tribute;
    public string name;
    public string notice;
    public int create_time;
    public long creator_id;
    public string creator_name;
    public long leader_id;
    public string leader_name;
    public p_corps_member_toc[] member_list;
    public p_corps_apply_toc[] apply_list;
    public int max_member;
    public int fighting;
    public int logo_pannel;
    public int logo_icon;
    public int logo_color;
    public int enter_level;
    public p_corps_log_toc[] log_list;
}
