using UnityEngine;
/// <summary>
/// Reply to a box-unlock request; only a result of 0 means the box was opened.
/// </summary>
public class toc_corps_buylotterybox : netPacketBase
{
//购买箱子结果	1	0：成功1： 军团等级不足，无法使用2：军团资金不足，请再次贡献后在尝试
	public int result;
}
