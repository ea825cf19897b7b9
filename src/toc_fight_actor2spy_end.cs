/*
 * Decodes actor2spy_end, which carries one 32-bit actor id followed by the sid; the read order
 * must match the bytes as they arrive.
 */
using System.IO;

class toc_fight_actor2spy_end : toc_base {
	public int actor_id;
	public override string Typ { get { return "fight"; } }
	public override string Key { get { return "actor2spy_end"; } }
	public override string Name { get { return "toc_fight_actor2spy_end"; } }
	public override int Id { get { return 262283; } }
	public override void Load(BinaryReader br) {
		actor_id = br.ReadInt32();
		sid = br.ReadUInt32();
	}
}
