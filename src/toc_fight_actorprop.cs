/*
 * Decodes the fight actorprop message in this fixed order: an Int32 id, a list of p_fight_prop
 * blocks each tagged with an Int32 atkType, a list of Int32 awaken values, and the sid. Load
 * builds new arrays each time rather than updating existing ones. toc_fight_game_info and
 * toc_fight_join read the same prop block layout inside each role, so the three copies must change
 * together.
 */
using System.IO;
using System.ComponentModel;


class toc_fight_actorprop : toc_base
{
	public override string Typ { get { return "fight"; } }
	public override string Key { get { return "actorprop"; } }
	public override string Name { get { return "toc_fight_actorprop"; } }
	public override int Id { get { return 262174; } }


	public int id;
	public prop_info[] props;
	/// <summary>
	/// Load always replaces this with a new array read from the stream, which is empty when its
	/// count is 0.
	/// </summary>
	[DefaultValue("{}", true)]
	public int[] awaken_props;
	/// <summary>
	/// Pairs one atkType with its full property block; props holds one of these per entry in the
	/// stream.
	/// </summary>
	public class prop_info
	{
		public int atkType;
		public p_fight_prop prop;
	}
	public override void Load(BinaryReader br)
	{
		this.id = br.ReadInt32();
		ushort __props_len = br.ReadUInt16();
		var __props = new prop_info[__props_len];
		// Example: a props count of 2 reads atkType and then a complete prop block, twice, before
		// the awaken count is read.
		for (int i = 0; i < __props_len; ++i) {
			var elem = new prop_info();
			elem.atkType = br.ReadInt32();
				var __elem_prop = new p_fight_prop();
				__elem_prop.MaxHP = br.ReadInt32();
				__elem_prop.StandMoveSpeed = (EptFloat)br.ReadSingle();
				__elem_prop.CrouchMoveSpeed = (EptFloat)br.ReadSingle();
				__elem_prop.WeaponId = LoadString(br);
				// DispPart has its own ushort count, so each prop block varies in size with that
				// many strings.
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
				// Only these two Int32 fields are cast to EptInt. Plain int fields such as MaxHP
				// and ClipSize are assigned directly.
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
			__props[i] = elem;
		}
		this.props = __props;
		// The awaken list follows the last prop block as a ushort count and then that many Int32
		// values, so 3 entries take 2 + 12 bytes.
		ushort __awaken_props_len = br.ReadUInt16();
		var __awaken_props = new int[__awaken_props_len];
		for (int i = 0; i < __awaken_props_len; ++i) {
			__awaken_props[i] = br.ReadInt32();
		}
		this.awaken_props = __awaken_props;
		this.sid = br.ReadUInt32();
	}
}
