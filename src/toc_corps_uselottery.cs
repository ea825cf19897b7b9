/*
 * Reads the draw reply: an int32 result, an int32 box_id, then the uint32 sid, in that order. On
 * result 0 the panel uses box_id to pick the slot the spin stops on.
 */
using UnityEngine;
internal class toc_corps_uselottery : toc_base
{
//使用结果	1	0：成功1：次数不足，无法使用2：军团资金不足，请再次贡献后在尝试
	public int result;
//抽奖箱id	1	箱子表唯一id
	public int box_id;
	public override string Typ { get { return "corps"; } }
	public override string Key { get { return "uselottery"; } }
	public override string Name { get { return "toc_corps_uselottery"; } }
	public override int Id { get { return 458778; } }
	public override void Load(System.IO.BinaryReader br) {
		result = br.ReadInt32();
		box_id = br.ReadInt32();
		sid = br.ReadUInt32();
	}
}
