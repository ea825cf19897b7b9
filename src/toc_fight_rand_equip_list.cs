/*
 * Decodes a list of actor/index pairs: a UInt16 count, then two 32-bit integers per entry, then
 * the sid.
 */
using System.IO;

class toc_fight_rand_equip_list : toc_base {
	public class rand_equip_info {
		public int actor;
		public int index;
	}

	public rand_equip_info[] list;
	public override string Typ { get { return "fight"; } }
	public override string Key { get { return "rand_equip_list"; } }
	public override string Name { get { return "toc_fight_rand_equip_list"; } }
	public override int Id { get { return 262278; } }
	public override void Load(BinaryReader br) {
		int n0 = br.ReadUInt16();
		rand_equip_info[] v0 = new rand_equip_info[n0];
		for (int i0 = 0; i0 < n0; i0++) {
			// Each entry reads actor before index; swapping these two reads would assign every
			// pair's values to the wrong fields.
			rand_equip_info v1 = new rand_equip_info();
			v1.actor = br.ReadInt32();
			v1.index = br.ReadInt32();
			v0[i0] = v1;
		}
		list = v0;
		sid = br.ReadUInt32();
	}
}
