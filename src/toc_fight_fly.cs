/*
 * Decodes the fight fly message into the inherited from field, then reads the trailing sid.
 */
using System.IO;

class toc_fight_fly : toc_fight_base {
	public override string Typ { get { return "fight"; } }
	public override string Key { get { return "fly"; } }
	public override string Name { get { return "toc_fight_fly"; } }
	public override int Id { get { return 262272; } }
	public override void Load(BinaryReader br) {
		from = br.ReadInt32();
		sid = br.ReadUInt32();
	}
}
