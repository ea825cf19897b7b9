/*
 * Encodes a room rule change in this order: the rule string, map, max_player, level, the counted
 * rule_list, then the sid.
 */
using System.IO;

class tos_room_rule : tos_base {
	public string rule;
	public int map;
	public int max_player;
	public int level;
	public string[] rule_list;
	public override string Typ { get { return "room"; } }
	public override string Key { get { return "rule"; } }
	public override string Name { get { return "tos_room_rule"; } }
	public override int Id { get { return 393221; } }
	public override void Save(BinaryWriter bw) {
		SaveString(bw, rule);
		bw.Write(map);
		bw.Write(max_player);
		bw.Write(level);
		string[] v0 = rule_list;
		// rule_list goes through Assert with a null test and a 32767 length limit before its count
		// is written as a ushort.
		Assert(v0 != null, "null value: this.rule_list", null);
		Assert(v0.Length <= 32767, "this.rule_list length out of range:", v0.Length);
		bw.Write((ushort)v0.Length);
		for (int i0 = 0; i0 < v0.Length; i0++) {
			SaveString(bw, v0[i0]);
		}
		bw.Write(sid);
	}
}
