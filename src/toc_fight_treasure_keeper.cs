/*
 * Decodes treasure_keeper: a UInt16 count, then that many 32-bit integers, then the sid.
 */
using System.IO;

class toc_fight_treasure_keeper : toc_base {
	public int[] list;
	public override string Typ { get { return "fight"; } }
	public override string Key { get { return "treasure_keeper"; } }
	public override string Name { get { return "toc_fight_treasure_keeper"; } }
	public override int Id { get { return 262275; } }
	public override void Load(BinaryReader br) {
		// The count is unsigned, so the list holds 0 to 65535 entries; zero yields an empty array.
		int n0 = br.ReadUInt16();
		int[] v0 = new int[n0];
		for (int i0 = 0; i0 < n0; i0++) {
			v0[i0] = br.ReadInt32();
		}
		list = v0;
		sid = br.ReadUInt32();
	}
}
