/*
 * Encodes abnormal_state: a 32-bit type, then the information string written through SaveString,
 * then the sid last, in that order.
 */
using System.IO;

class tos_fight_abnormal_state : tos_base {
	public int type;
	public string information;
	public override string Typ { get { return "fight"; } }
	public override string Key { get { return "abnormal_state"; } }
	public override string Name { get { return "tos_fight_abnormal_state"; } }
	public override int Id { get { return 262279; } }
	public override void Save(BinaryWriter bw) {
		bw.Write(type);
		SaveString(bw, information);
		bw.Write(sid);
	}
}
