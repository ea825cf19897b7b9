/*
 * Decodes treasure_changed as two 32-bit integers, id then type, followed by the sid.
 */
using System.IO;

class toc_fight_treasure_changed : toc_base {
	public int id;
	public int type;

	public override string Typ { get { return "fight"; } }
	public override string Key { get { return "treasure_changed"; } }
	public override string Name { get { return "toc_fight_treasure_changed"; } }
	public override int Id { get { return 262274; } }
	public override void Load(BinaryReader br) {
		id = br.ReadInt32();
		type = br.ReadInt32();
		sid = br.ReadUInt32();
	}
}
