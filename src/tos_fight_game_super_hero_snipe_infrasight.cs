/*
 * Encodes snipe_infrasight: BinaryWriter writes the effective flag as a single byte, and the
 * 32-bit sid follows it.
 */
using System.IO;

class tos_fight_game_super_hero_snipe_infrasight : tos_base {
	public bool effective;
	public override string Typ { get { return "fight"; } }
	public override string Key { get { return "game_super_hero_snipe_infrasight"; } }
	public override string Name { get { return "tos_fight_game_super_hero_snipe_infrasight"; } }
	public override int Id { get { return 262282; } }
	public override void Save(BinaryWriter bw) {
		bw.Write(effective);
		bw.Write(sid);
	}
}
