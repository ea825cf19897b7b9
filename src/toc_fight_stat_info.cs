/*
 * Decodes the full match snapshot: game settings and timers, bomb state, each camp with its
 * players, the spectator list and the round's total time. Every field is read in one fixed order,
 * and nested lists are read depth-first, so each camp's players come before the next camp's
 * header.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Order = System.Int32;
using Order_list = System.Collections.Generic.List<System.Int32>;
using Dword = System.Int32;
using Dword_list = System.Collections.Generic.List<System.Int32>;
using Qword = System.Int64;
using Str = System.String;
using Vector3 = UnityEngine.Vector3;

/// <summary>同步本局信息，重要</summary>
class toc_fight_stat_info : toc_base
{
    public string game_type;
    public string win_type;
    public int win_param;
    public int win_round;
    public float game_time;
    public float round_time;
    public int round;
    public int first_blood;
    public int last_blood;
    public int bomb_holder;
    public float[] bomb_point;
    public stat_info_camp[] camps;
    public stat_info_actor[] spectators;
    public int round_total_time;

	public override string Typ { get {return "fight";} }
	public override string Key { get {return "stat_info";} }
	public override string Name { get {return "toc_fight_stat_info";} }
	public override int Id { get {return 262180;} }

	public override void Load(BinaryReader br)
	{
		this.game_type = LoadString(br);
		this.win_type = LoadString(br);
		this.win_param = br.ReadInt32();
		this.win_round = br.ReadInt32();
		// Game and round times arrive as floats, unlike round_total_time near the end, which is a
		// 32-bit int.
		this.game_time = br.ReadSingle();
		this.round_time = br.ReadSingle();
		this.round = br.ReadInt32();
		this.first_blood = br.ReadInt32();
		this.last_blood = br.ReadInt32();
		this.bomb_holder = br.ReadInt32();
		// The bomb point is a count-prefixed float list of any length, not a fixed three-value
		// vector.
		var temp_1 = br.ReadUInt16();
		var temp_2 = new float[temp_1];
		for (int temp_3 = 0 ; temp_3 < temp_1 ; ++temp_3) {
		temp_2[temp_3] = br.ReadSingle();
		}
		this.bomb_point = temp_2;
		var temp_4 = br.ReadUInt16();
		var temp_5 = new stat_info_camp[temp_4];
		for (int temp_6 = 0 ; temp_6 < temp_4 ; ++temp_6) {
		var temp_7 = new stat_info_camp();
		// Each camp header is seven ints, then its player list, then arena_score; because
		// arena_score follows the players, moving its read would misalign the next camp.
		temp_7.camp = br.ReadInt32();
		temp_7.win = br.ReadInt32();
		temp_7.kill = br.ReadInt32();
		temp_7.round_kill = br.ReadInt32();
		temp_7.king_camp_score = br.ReadInt32();
		temp_7.king_camp_cur_kill = br.ReadInt32();
		temp_7.king_camp_last_win = br.ReadInt32();
		var temp_8 = br.ReadUInt16();
		var temp_9 = new stat_info_actor[temp_8];
		for (int temp_10 = 0 ; temp_10 < temp_8 ; ++temp_10) {
		// An actor is an id, a string name, icon and vip_level, a one-byte alive flag and seven
		// more ints, that is 41 bytes plus the name.
		var temp_11 = new stat_info_actor();
		temp_11.id = br.ReadInt32();
		temp_11.name = LoadString(br);
		temp_11.icon = br.ReadInt32();
		temp_11.vip_level = br.ReadInt32();
		temp_11.alive = br.ReadBoolean();
		temp_11.level = br.ReadInt32();
		temp_11.kill = br.ReadInt32();
		temp_11.round_kill = br.ReadInt32();
		temp_11.death = br.ReadInt32();
		temp_11.score = br.ReadInt32();
		temp_11.king_cur_seq = br.ReadInt32();
		temp_11.king_cur_weapon_kill = br.ReadInt32();
		temp_9[temp_10] = temp_11;
		}
		temp_7.players = temp_9;
		temp_7.arena_score = br.ReadInt32();
		temp_5[temp_6] = temp_7;
		}
		this.camps = temp_5;
		var temp_12 = br.ReadUInt16();
		var temp_13 = new stat_info_actor[temp_12];
		// Spectators use the same actor layout as camp players, read by a separate copy of that
		// loop, so a change to one layout must be made in both.
		for (int temp_14 = 0 ; temp_14 < temp_12 ; ++temp_14) {
		var temp_15 = new stat_info_actor();
		temp_15.id = br.ReadInt32();
		temp_15.name = LoadString(br);
		temp_15.icon = br.ReadInt32();
		temp_15.vip_level = br.ReadInt32();
		temp_15.alive = br.ReadBoolean();
		temp_15.level = br.ReadInt32();
		temp_15.kill = br.ReadInt32();
		temp_15.round_kill = br.ReadInt32();
		temp_15.death = br.ReadInt32();
		temp_15.score = br.ReadInt32();
		temp_15.king_cur_seq = br.ReadInt32();
		temp_15.king_cur_weapon_kill = br.ReadInt32();
		temp_13[temp_14] = temp_15;
		}
		this.spectators = temp_13;
		this.round_total_time = br.ReadInt32();
		this.sid = br.ReadUInt32();
	}

}
