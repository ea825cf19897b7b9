/// <summary>Online time and the state of each online reward.</summary>
public class p_welfare_data_toc {
    public int total_online_time;
    public int last_online_time;
    public int[] welfare_list;
}
