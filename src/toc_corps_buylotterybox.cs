/*
 * Reads the reply to buying a lottery box: an int32 result code, then the uint32 sid, in that
 * order. The panel treats result 0 as success.
 */
using UnityEngine;
internal class toc_corps_buylotterybox : toc_base
{
//购买箱子结果	1	0：成功1： 军团等级不足，无法使用2：军团资金不足，请再次贡献后在尝试
	public int result;
	public override string Typ { get { return "corps"; } }
	public override string Key { get { return "buylotterybox"; } }
	public override string Name { get { return "toc_corps_buylotterybox"; } }
	public override int Id { get { return 458779; } }
	public override void Load(System.IO.BinaryReader br) {
		result = br.ReadInt32();
		sid = br.ReadUInt32();
	}
}
