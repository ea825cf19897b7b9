/*
 * Decodes the fight game_info snapshot in one fixed order: a leading int now, every fighter in
 * full, spectators, round state, per-camp scores, two trailing fields and the sid. Each array is
 * preceded by an unsigned 16-bit count, and nested records are read inline field by field. The
 * role record layout, including its p_fight_prop block and buff list, is the same one
 * toc_fight_join reads for a single role. A layout change therefore has to be made in both places.
 */
using System;
using System.IO;


/// <summary>
/// Spectator entry, read in this order: an Int64 player id, a string name, two Int32 values, a
/// second string and a final Int32.
/// </summary>
class p_fight_spectator
{
	public Int64 player_id;
	public string name;
	public int icon;
	public int corps_id;
	public string corps_name;
	public int level;
}

class toc_fight_game_info : toc_base
{
	public override string Typ { get { return "fight"; } }
	public override string Key { get { return "game_info"; } }
	public override string Name { get { return "toc_fight_game_info"; } }
	public override int Id { get { return 262172; } }


	public int now;
	public p_fight_role[] list;
	public p_fight_spectator[] spectator_list;
	public p_fight_state	state;
	public float	round_time;
	public p_camp_info[] camps;
	public int king_camp_last_win;
	public bool	spectator_switch;

	public override void Load(BinaryReader br)
	{
		this.now = br.ReadInt32();
		// Example: a count of 2 means two complete role records follow back to back. Nothing marks
		// where one ends, so a single misread field shifts every later role.
		ushort __list_len = br.ReadUInt16();
		var __list = new p_fight_role[__list_len];
		for (int i = 0; i < __list_len; ++i) {
			var elem = new p_fight_role();
				elem.id = br.ReadInt32();
			elem.pid = br.ReadInt64();
			elem.icon = br.ReadInt32();
			// pos is variable length: its ushort count sets how many 4-byte floats follow. For
			// example, a count of 3 takes 2 + 12 = 14 bytes.
			int __elem_pos_len = br.ReadUInt16();
			var __elem_pos = new float[__elem_pos_len];
			for (int j = 0; j < __elem_pos_len; ++j) {
				__elem_pos[j] = br.ReadSingle();
			}
			elem.pos = __elem_pos;
			elem.life = br.ReadInt32();
			elem.last_armor = br.ReadInt32();
			elem.last_damage_time = br.ReadInt32();
			elem.last_act_time = br.ReadInt32();
			elem.god_end = br.ReadInt32();
			elem.state = br.ReadInt32();
			elem.camp = br.ReadInt32();
			// Strings are read by LoadString, so the bytes each one takes depend on that helper
			// rather than on a fixed size.
			elem.name = LoadString(br);
			elem.mvp = br.ReadInt32();
			elem.gold_ace = br.ReadInt32();
			elem.silver_ace = br.ReadInt32();
			elem.immune = br.ReadInt32();
			elem.actor_type = br.ReadInt32();
				// The prop block is a fixed sequence of ints, floats, one string and a string
				// array. Floats are cast to EptFloat as they are assigned, and two ints are cast
				// to EptInt.
				var __elem_prop = new p_fight_prop();
				__elem_prop.MaxHP = br.ReadInt32();
				__elem_prop.StandMoveSpeed = (EptFloat)br.ReadSingle();
				__elem_prop.CrouchMoveSpeed = (EptFloat)br.ReadSingle();
				__elem_prop.WeaponId = LoadString(br);
				// DispPart has its own ushort count, so the prop block has no fixed size and must
				// be parsed field by field.
				int __elem_prop_DispPart_len = br.ReadUInt16();
				var __elem_prop_DispPart = new string[__elem_prop_DispPart_len];
				for (int j = 0; j < __elem_prop_DispPart_len; ++j) {
					__elem_prop_DispPart[j] = LoadString(br);
				}
				__elem_prop.DispPart = __elem_prop_DispPart;
				__elem_prop.ClipSize = br.ReadInt32();
				__elem_prop.ReloadTime = (EptFloat)br.ReadSingle();
				__elem_prop.Decelerate = (EptFloat)br.ReadSingle();
				__elem_prop.DecelerateTime = (EptFloat)br.ReadSingle();
				__elem_prop.AntiDecelerate = (EptFloat)br.ReadSingle();
				__elem_prop.MaxArmor = br.ReadInt32();
				__elem_prop.ArmorRecoverWait = br.ReadInt32();
				__elem_prop.ArmorRecoverSpeed = br.ReadInt32();
				__elem_prop.HPRecoverWait = br.ReadInt32();
				__elem_prop.HPRecoverSpeed = br.ReadInt32();
				__elem_prop.Impulse = (EptFloat)br.ReadSingle();
				__elem_prop.ImpulseSpeed = (EptFloat)br.ReadSingle();
				__elem_prop.HitBackSpeed = (EptFloat)br.ReadSingle();
				__elem_prop.HitBackTime = (EptFloat)br.ReadSingle();
				__elem_prop.Weight = (EptFloat)br.ReadSingle();
				__elem_prop.FireRate = (EptFloat)br.ReadSingle();
				__elem_prop.ZoomFireRate = (EptFloat)br.ReadSingle();
				__elem_prop.StandSpreadMax = (EptFloat)br.ReadSingle();
				__elem_prop.CrouchSpreadMax = (EptFloat)br.ReadSingle();
				__elem_prop.RecoilPitchMin = (EptFloat)br.ReadSingle();
				__elem_prop.RecoilPitchMax = (EptFloat)br.ReadSingle();
				__elem_prop.RecoilYawMin = (EptFloat)br.ReadSingle();
				__elem_prop.RecoilYawMax = (EptFloat)br.ReadSingle();
				__elem_prop.JumpHeightAdd = (EptFloat)br.ReadSingle();
				__elem_prop.PveExtraWeight = (EptFloat)br.ReadSingle();
				__elem_prop.ZombieExtraWeight = (EptFloat)br.ReadSingle();
				__elem_prop.MaxHitCount = (EptInt)br.ReadInt32();
				__elem_prop.RecoilCountMax = (EptInt)br.ReadInt32();
				__elem_prop.StandSpreadInitial = (EptFloat)br.ReadSingle();
				__elem_prop.StandSpreadFireAdd = (EptFloat)br.ReadSingle();
				__elem_prop.CrouchSpreadInitial = (EptFloat)br.ReadSingle();
				__elem_prop.CrouchSpreadFireAdd = (EptFloat)br.ReadSingle();
				__elem_prop.SpreadMovementMax = (EptFloat)br.ReadSingle();
				__elem_prop.SpreadJumpMax = (EptFloat)br.ReadSingle();
				__elem_prop.SpreadSightsFactor = (EptFloat)br.ReadSingle();
				__elem_prop.SpreadDispMin = (EptFloat)br.ReadSingle();
			elem.prop = __elem_prop;
			// Each buff takes 12 bytes (three Int32 reads), in the same layout as in
			// toc_fight_actorstate.
			int __elem_buff_list_len = br.ReadUInt16();
			var __elem_buff_list = new p_actor_buff_toc[__elem_buff_list_len];
			for (int j = 0; j < __elem_buff_list_len; ++j) {
				var __elem_buff_list_elem = new p_actor_buff_toc();
				__elem_buff_list_elem.buff_id = br.ReadInt32();
				__elem_buff_list_elem.start_time = br.ReadInt32();
				__elem_buff_list_elem.end_time = br.ReadInt32();
			__elem_buff_list[j] = __elem_buff_list_elem;
			}
			elem.buff_list = __elem_buff_list;
			elem.praised = br.ReadInt32();
			elem.vip_level = br.ReadInt32();
			elem.level = br.ReadInt32();
			elem.kill = br.ReadInt32();
			elem.round_kill = br.ReadInt32();
			elem.death = br.ReadInt32();
			elem.score = br.ReadInt32();
			elem.king_cur_seq = br.ReadInt32();
			elem.king_cur_weapon_kill = br.ReadInt32();
			elem.honor = br.ReadInt32();
			elem.sacred_weapon_id = br.ReadInt32();
			elem.area = LoadString(br);
			elem.start_camp = br.ReadInt32();
			__list[i] = elem;
		}
		this.list = __list;
		// The spectator list starts only after the last role's start_camp has been read.
		ushort __spectator_list_len = br.ReadUInt16();
		var __spectator_list = new p_fight_spectator[__spectator_list_len];
		for (int i = 0; i < __spectator_list_len; ++i) {
			var elem = new p_fight_spectator();
			elem.player_id = br.ReadInt64();
			elem.name = LoadString(br);
			elem.icon = br.ReadInt32();
			elem.corps_id = br.ReadInt32();
			elem.corps_name = LoadString(br);
			elem.level = br.ReadInt32();
			__spectator_list[i] = elem;
		}
		this.spectator_list = __spectator_list;
			// state is a single embedded record with no count prefix: four Int32 values, 16 bytes.
			var __state = new p_fight_state();
			__state.state = br.ReadInt32();
			__state.round = br.ReadInt32();
			__state.last_win = br.ReadInt32();
			__state.final_win = br.ReadInt32();
		this.state = __state;
		this.round_time = br.ReadSingle();
		// Each camp entry is seven Int32 values (28 bytes), so a count of 2 consumes 2 + 56 bytes.
		ushort __camps_len = br.ReadUInt16();
		var __camps = new p_camp_info[__camps_len];
		for (int i = 0; i < __camps_len; ++i) {
			var elem = new p_camp_info();
			elem.camp = br.ReadInt32();
			elem.win = br.ReadInt32();
			elem.kill = br.ReadInt32();
			elem.round_begin_kill = br.ReadInt32();
			elem.king_camp_score = br.ReadInt32();
			elem.king_camp_cur_kill = br.ReadInt32();
			elem.score = br.ReadInt32();
			__camps[i] = elem;
		}
		this.camps = __camps;
		this.king_camp_last_win = br.ReadInt32();
		// ReadBoolean consumes one byte, and the sid follows as the last four bytes of the
		// message.
		this.spectator_switch = br.ReadBoolean();
		this.sid = br.ReadUInt32();
	}
}
