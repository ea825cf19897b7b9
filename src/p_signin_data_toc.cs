/// <summary>Days signed, the last sign-in time and the cumulative rewards taken.</summary>
public class p_signin_data_toc {
    public int signined_times;
    public int last_sginin_time;
    public int[] rewarded;
}
