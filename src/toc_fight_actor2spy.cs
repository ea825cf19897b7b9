/*
 * Decodes the fight-channel actor2spy message: one 32-bit actor id, then the trailing sid, read in
 * exactly that order.
 */
using System.IO;

class toc_fight_actor2spy : toc_base {
	public int actor_id;
	public override string Typ { get { return "fight"; } }
	public override string Key { get { return "actor2spy"; } }
	public override string Name { get { return "toc_fight_actor2spy"; } }
	public override int Id { get { return 262277; } }
	public override void Load(BinaryReader br) {
		actor_id = br.ReadInt32();
		sid = br.ReadUInt32();
	}
}
