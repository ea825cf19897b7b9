/*
 * Decodes the room info message, a full snapshot of a room. It reads scalar settings first, then
 * three UInt16-counted arrays (players, spectators and round entries), then trailing state fields
 * and the sid. p_spectator_info and p_round_info are the plain records filled by the spectator and
 * round loops. Player entries use p_player_info with a nested p_title_info array. Every value is
 * read in strict wire order, so adding, removing or reordering any read shifts every later field.
 */
using System.IO;

public class p_spectator_info {
	public long id;
	public string name;
	public int icon;
	public int level;
	public bool fight;
	public bool ready;
}
public class p_round_info {
	public	int	id;
	public	int	times;
}
class toc_room_info : toc_base {
	public int channel;
	public int stage;
	public string name;
	public int map;
	public int id;
	public long leader;
	public string rule;
	public p_player_info[] players;
	public p_spectator_info[] spectators;
	public bool fight;
	public bool password;
	public bool auto_aim;
	public int max_player;
	public int level;
	public p_round_info[] round;
	public int state;
	public int level_limit;
	public override string Typ { get { return "room"; } }
	public override string Key { get { return "info"; } }
	public override string Name { get { return "toc_room_info"; } }
	public override int Id { get { return 393232; } }
	public override void Load(BinaryReader br) {
		channel = br.ReadInt32();
		stage = br.ReadInt32();
		name = LoadString(br);
		map = br.ReadInt32();
		id = br.ReadInt32();
		leader = br.ReadInt64();
		rule = LoadString(br);
		// Each player entry has variable length because of its name, title list and area strings,
		// so every player must be read in full before the spectator count is reached.
		int n0 = br.ReadUInt16();
		p_player_info[] v0 = new p_player_info[n0];
		for (int i0 = 0; i0 < n0; i0++) {
			p_player_info v1 = new p_player_info();
			v1.id = br.ReadInt64();
			v1.pos = br.ReadInt32();
			v1.name = LoadString(br);
			v1.vip_level = br.ReadInt32();
			v1.icon = br.ReadInt32();
			v1.level = br.ReadInt32();
			v1.fight = br.ReadBoolean();
			v1.ready = br.ReadBoolean();
			v1.mvp = br.ReadInt32();
			v1.gold_ace = br.ReadInt32();
			v1.silver_ace = br.ReadInt32();
			v1.honor = br.ReadInt32();
			// Titles nest inside each player: they have their own UInt16 count, then a title
			// string, cnt and type for each entry.
			int n1 = br.ReadUInt16();
			p_title_info[] v2 = new p_title_info[n1];
			for (int i1 = 0; i1 < n1; i1++) {
				p_title_info v3 = new p_title_info();
				v3.title = LoadString(br);
				v3.cnt = br.ReadInt32();
				v3.type = br.ReadInt32();
				v2[i1] = v3;
			}
			v1.titles = v2;
			v1.hero_type = br.ReadInt32();
			v1.area = LoadString(br);
			v0[i0] = v1;
		}
		players = v0;
		int n2 = br.ReadUInt16();
		p_spectator_info[] v4 = new p_spectator_info[n2];
		for (int i2 = 0; i2 < n2; i2++) {
			p_spectator_info v5 = new p_spectator_info();
			v5.id = br.ReadInt64();
			v5.name = LoadString(br);
			v5.icon = br.ReadInt32();
			v5.level = br.ReadInt32();
			v5.fight = br.ReadBoolean();
			v5.ready = br.ReadBoolean();
			v4[i2] = v5;
		}
		spectators = v4;
		// Three one-byte booleans follow the spectator list, before the 32-bit max_player.
		fight = br.ReadBoolean();
		password = br.ReadBoolean();
		auto_aim = br.ReadBoolean();
		max_player = br.ReadInt32();
		level = br.ReadInt32();
		int n3 = br.ReadUInt16();
		p_round_info[] v6 = new p_round_info[n3];
		for (int i3 = 0; i3 < n3; i3++) {
			p_round_info v7 = new p_round_info();
			v7.id = br.ReadInt32();
			v7.times = br.ReadInt32();
			v6[i3] = v7;
		}
		round = v6;
		state = br.ReadInt32();
		level_limit = br.ReadInt32();
		sid = br.ReadUInt32();
	}
}
