/*
 * Encodes burst_fire as the 32-bit effective_bullets_counts value followed by the sid, both
 * written with BinaryWriter's little-endian Write.
 */
using System.IO;

class tos_fight_game_super_hero_burst_fire : tos_base {
	public int effective_bullets_counts;
	public override string Typ { get { return "fight"; } }
	public override string Key { get { return "game_super_hero_burst_fire"; } }
	public override string Name { get { return "tos_fight_game_super_hero_burst_fire"; } }
	public override int Id { get { return 262280; } }
	public override void Save(BinaryWriter bw) {
		bw.Write(effective_bullets_counts);
		bw.Write(sid);
	}
}
