/*
 * Decodes actor2spy_auto: a UInt16 count, then that many 32-bit actor ids, then the sid.
 */
using System.IO;

class toc_fight_actor2spy_auto : toc_base {
	public int[] actor_id_list;
	public override string Typ { get { return "fight"; } }
	public override string Key { get { return "actor2spy_auto"; } }
	public override string Name { get { return "toc_fight_actor2spy_auto"; } }
	public override int Id { get { return 262284; } }
	public override void Load(BinaryReader br) {
		// A count of zero gives an empty array, never null.
		int n0 = br.ReadUInt16();
		int[] v0 = new int[n0];
		for (int i0 = 0; i0 < n0; i0++) {
			v0[i0] = br.ReadInt32();
		}
		actor_id_list = v0;
		sid = br.ReadUInt32();
	}
}
