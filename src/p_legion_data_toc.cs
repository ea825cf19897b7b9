/// <summary>The whole legion, in the order toc_legion_data reads it.</summary>
public class p_legion_data_toc {
    public long legion_id;
    public string name;
    public int logo_icon;
    public string notice;
    public int create_time;
    public int capacity;
    /// <summary>
    /// The creator is recorded by both creator_cid and creator_pid, both long, while the leader has
    /// only leader_cid.
    /// </summary>
    public long creator_cid;
    public long creator_pid;
    public string creator_name;
    public long leader_cid;
    public string leader_name;
    public p_legion_corps_toc[] corps_list;
    public p_legion_apply_toc[] apply_list;
    public int activeness;
    public p_legion_log_toc[] log_list;
}
