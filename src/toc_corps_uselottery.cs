using UnityEngine;
/// <summary>
/// On success, box_id identifies the box where the spinning highlight must stop.
/// </summary>
public class toc_corps_uselottery : netPacketBase
{
//使用结果	1	0：成功1：次数不足，无法使用2：军团资金不足，请再次贡献后在尝试
	public int result;
//抽奖箱id	1	箱子表唯一id
	public int box_id;
}
