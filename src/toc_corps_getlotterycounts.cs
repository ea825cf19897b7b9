using UnityEngine;
/// <summary>
/// The remaining draws shown to the player are total_counts minus cur_counts.
/// </summary>
public class toc_corps_getlotterycounts : netPacketBase
{
//当前次数	1	当前次数
	public int cur_counts;
//使用次数	1	当前使用次数
	public int total_counts;
}
