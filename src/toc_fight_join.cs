/*
 * Decodes the fight join message: one complete fight role, a string effect_id, then the sid. The
 * role uses the same field order as each entry in toc_fight_game_info's role list: identity,
 * position, combat counters, name, a full p_fight_prop block, a buff list and per-match
 * statistics. No count or size marker surrounds the role, so every field must be read in exactly
 * this order for effect_id and sid to line up.
 */
using System.IO;


class toc_fight_join : toc_base
{
	public override string Typ { get { return "fight"; } }
	public override string Key { get { return "join"; } }
	public override string Name { get { return "toc_fight_join"; } }
	public override int Id { get { return 262173; } }


	/// <summary>
	/// Each Load call builds this fresh and does not reuse a previous role object.
	/// </summary>
	public p_fight_role role;
	public string effect_id;

	public override void Load(BinaryReader br)
	{
			var _role = new p_fight_role();
			_role.id = br.ReadInt32();
			// pid is the only 64-bit field in the role. Reading it as Int32 would shift every
			// later field by four bytes.
			_role.pid = br.ReadInt64();
			_role.icon = br.ReadInt32();
			// The position count is a ushort. A count of 0 yields an empty pos array and moves
			// straight on to life.
			int _role_pos_len = br.ReadUInt16();
			var _role_pos = new float[_role_pos_len];
			for (int i = 0; i < _role_pos_len; ++i) {
				_role_pos[i] = br.ReadSingle();
			}
			_role.pos = _role_pos;
			_role.life = br.ReadInt32();
			_role.last_armor = br.ReadInt32();
			_role.last_damage_time = br.ReadInt32();
			_role.last_act_time = br.ReadInt32();
			_role.god_end = br.ReadInt32();
			_role.state = br.ReadInt32();
			_role.camp = br.ReadInt32();
			// name is the role's first variable-length string, and LoadString decides how many
			// bytes it takes.
			_role.name = LoadString(br);
			_role.mvp = br.ReadInt32();
			_role.gold_ace = br.ReadInt32();
			_role.silver_ace = br.ReadInt32();
			_role.immune = br.ReadInt32();
			_role.actor_type = br.ReadInt32();
				// The property block mixes Int32, Single and string reads. Single values are cast
				// to EptFloat, and MaxHitCount and RecoilCountMax are cast to EptInt.
				var _role_prop = new p_fight_prop();
				_role_prop.MaxHP = br.ReadInt32();
				_role_prop.StandMoveSpeed = (EptFloat)br.ReadSingle();
				_role_prop.CrouchMoveSpeed = (EptFloat)br.ReadSingle();
				_role_prop.WeaponId = LoadString(br);
				int _role_prop_DispPart_len = br.ReadUInt16();
				var _role_prop_DispPart = new string[_role_prop_DispPart_len];
				for (int j = 0; j < _role_prop_DispPart_len; ++j) {
					_role_prop_DispPart[j] = LoadString(br);
				}
				_role_prop.DispPart = _role_prop_DispPart;
				_role_prop.ClipSize = br.ReadInt32();
				_role_prop.ReloadTime = (EptFloat)br.ReadSingle();
				_role_prop.Decelerate = (EptFloat)br.ReadSingle();
				_role_prop.DecelerateTime = (EptFloat)br.ReadSingle();
				_role_prop.AntiDecelerate = (EptFloat)br.ReadSingle();
				_role_prop.MaxArmor = br.ReadInt32();
				_role_prop.ArmorRecoverWait = br.ReadInt32();
				_role_prop.ArmorRecoverSpeed = br.ReadInt32();
				_role_prop.HPRecoverWait = br.ReadInt32();
				_role_prop.HPRecoverSpeed = br.ReadInt32();
				_role_prop.Impulse = (EptFloat)br.ReadSingle();
				_role_prop.ImpulseSpeed = (EptFloat)br.ReadSingle();
				_role_prop.HitBackSpeed = (EptFloat)br.ReadSingle();
				_role_prop.HitBackTime = (EptFloat)br.ReadSingle();
				_role_prop.Weight = (EptFloat)br.ReadSingle();
				_role_prop.FireRate = (EptFloat)br.ReadSingle();
				_role_prop.ZoomFireRate = (EptFloat)br.ReadSingle();
				_role_prop.StandSpreadMax = (EptFloat)br.ReadSingle();
				_role_prop.CrouchSpreadMax = (EptFloat)br.ReadSingle();
				_role_prop.RecoilPitchMin = (EptFloat)br.ReadSingle();
				_role_prop.RecoilPitchMax = (EptFloat)br.ReadSingle();
				_role_prop.RecoilYawMin = (EptFloat)br.ReadSingle();
				_role_prop.RecoilYawMax = (EptFloat)br.ReadSingle();
				_role_prop.JumpHeightAdd = (EptFloat)br.ReadSingle();
				_role_prop.PveExtraWeight = (EptFloat)br.ReadSingle();
				_role_prop.ZombieExtraWeight = (EptFloat)br.ReadSingle();
				_role_prop.MaxHitCount = (EptInt)br.ReadInt32();
				_role_prop.RecoilCountMax = (EptInt)br.ReadInt32();
				_role_prop.StandSpreadInitial = (EptFloat)br.ReadSingle();
				_role_prop.StandSpreadFireAdd = (EptFloat)br.ReadSingle();
				_role_prop.CrouchSpreadInitial = (EptFloat)br.ReadSingle();
				_role_prop.CrouchSpreadFireAdd = (EptFloat)br.ReadSingle();
				_role_prop.SpreadMovementMax = (EptFloat)br.ReadSingle();
				_role_prop.SpreadJumpMax = (EptFloat)br.ReadSingle();
				_role_prop.SpreadSightsFactor = (EptFloat)br.ReadSingle();
				_role_prop.SpreadDispMin = (EptFloat)br.ReadSingle();
			_role.prop = _role_prop;
			// Buffs are 12 bytes each, so a count of 4 consumes 2 + 48 bytes before praised is
			// read.
			int _role_buff_list_len = br.ReadUInt16();
			var _role_buff_list = new p_actor_buff_toc[_role_buff_list_len];
			for (int i = 0; i < _role_buff_list_len; ++i) {
				var _role_buff_list_elem = new p_actor_buff_toc();
				_role_buff_list_elem.buff_id = br.ReadInt32();
				_role_buff_list_elem.start_time = br.ReadInt32();
				_role_buff_list_elem.end_time = br.ReadInt32();
			_role_buff_list[i] = _role_buff_list_elem;
			}
			_role.buff_list = _role_buff_list;
			_role.praised = br.ReadInt32();
			_role.vip_level = br.ReadInt32();
			_role.level = br.ReadInt32();
			_role.kill = br.ReadInt32();
			_role.round_kill = br.ReadInt32();
			_role.death = br.ReadInt32();
			_role.score = br.ReadInt32();
			_role.king_cur_seq = br.ReadInt32();
			_role.king_cur_weapon_kill = br.ReadInt32();
			_role.honor = br.ReadInt32();
			_role.sacred_weapon_id = br.ReadInt32();
			// area is the role's second string, just before start_camp closes the record.
			_role.area = LoadString(br);
			_role.start_camp = br.ReadInt32();
		this.role = _role;
		// effect_id is read only after the whole role, so any layout drift inside the role
		// corrupts both it and the sid.
		this.effect_id = LoadString(br);
		this.sid = br.ReadUInt32();
	}
}
