/*
 * Reads the draw counts reply: two int32 values, cur_counts then total_counts, then the uint32
 * sid. The panel shows total minus cur as the draws left.
 */
using UnityEngine;
internal class toc_corps_getlotterycounts : toc_base
{
//当前次数	1	当前次数
	public int cur_counts;
//使用次数	1	当前使用次数
	public int total_counts;
	public override string Typ { get { return "corps"; } }
	public override string Key { get { return "getlotterycounts"; } }
	public override string Name { get { return "toc_corps_getlotterycounts"; } }
	public override int Id { get { return 458776; } }
	public override void Load(System.IO.BinaryReader br) {
		cur_counts = br.ReadInt32();
		total_counts = br.ReadInt32();
		sid = br.ReadUInt32();
	}
}
