using UnityEngine;
/// <summary>
/// The order of list maps directly onto the on-screen slots item_0, item_1 and so on.
/// </summary>
public class toc_corps_openlottery : netPacketBase
{
//抽奖箱列表	Corpslotterybox.
	public p_corps_lotterybox[] list;
}


public class p_corps_lotterybox
{
//奖励id	1	奖励id
	public int lottery_id;
//是否启用	T_bool	
	public bool can_use;
//抽奖箱id	1	箱子表唯一id
	public int box_id;
}
