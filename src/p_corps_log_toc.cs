/// <summary>
/// Shared log entry shape; every reader of it consumes the three strings and three ints in declared
/// order.
/// </summary>
public class p_corps_log_toc
{
	public string log_type;
	public string opr_name;
	public int opr_type;
	public string mbr_name;
	public int log_time;
	public int param;
}
