/*
 * Decodes treasure_add, which has no payload of its own, so the stream holds only the sid.
 */
using System.IO;

class toc_fight_treasure_add : toc_base {
	public override string Typ { get { return "fight"; } }
	public override string Key { get { return "treasure_add"; } }
	public override string Name { get { return "toc_fight_treasure_add"; } }
	public override int Id { get { return 262276; } }
	public override void Load(BinaryReader br) {
		sid = br.ReadUInt32();
	}
}
