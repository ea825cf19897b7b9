/*
 * Encodes the actor2spy request as only the sid; it uses the same Id, 262277, as the matching toc
 * message.
 */
using System.IO;

class tos_fight_actor2spy : tos_base {
	public override string Typ { get { return "fight"; } }
	public override string Key { get { return "actor2spy"; } }
	public override string Name { get { return "tos_fight_actor2spy"; } }
	public override int Id { get { return 262277; } }
	public override void Save(BinaryWriter bw) {
		bw.Write(sid);
	}
}
