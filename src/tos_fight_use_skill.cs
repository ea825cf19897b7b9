/*
 * Encodes the fight use_skill message with Save, in this order: skill_id, tauntedPlayerId, pos,
 * target_ids, skill_param, floor_pos, timeStamp and sid. It shares Id 262176 with
 * toc_fight_use_skill but adds floor_pos and timeStamp and writes no from field.
 */
using System;
using System.IO;

class tos_fight_use_skill : tos_base
{
	public override string Typ { get { return "fight"; } }
	public override string Key { get { return "use_skill"; } }
	public override string Name { get { return "tos_fight_use_skill"; } }
	public override int Id { get { return 262176; } }


	public int skill_id;
	public Int64 tauntedPlayerId;
	public float[] pos;
	public int[] target_ids;
	/// <summary>
	/// Starts as an empty string rather than null. pos, target_ids and floor_pos have no default,
	/// and Save Asserts that each is non-null.
	/// </summary>
	public string skill_param = "";
	public float[] floor_pos;
	public float timeStamp;

	public override void Save(BinaryWriter bw)
	{
		bw.Write(this.skill_id); //int32 skill_id
		bw.Write(this.tauntedPlayerId); //int64 tauntedPlayerId
		var val_pos = this.pos; //float[] pos
		Assert(val_pos != null, "null value: this.pos");
		Assert(val_pos.Length <= 32767, "this.pos length out of range:", val_pos.Length);
		bw.Write((ushort)val_pos.Length);
		for (int i = 0; i < val_pos.Length; i++) {
			bw.Write(val_pos[i]);
		}
		var val_target_ids = this.target_ids; //int32[] 目标id
		Assert(val_target_ids != null, "null value: this.target_ids");
		Assert(val_target_ids.Length <= 32767, "this.target_ids length out of range:", val_target_ids.Length);
		bw.Write((ushort)val_target_ids.Length);
		for (int i = 0; i < val_target_ids.Length; i++) {
			bw.Write(val_target_ids[i]);
		}
		SaveString(bw, this.skill_param); //string skill_param
		var val_floor_pos = this.floor_pos; //float[] 脚底坐标
		Assert(val_floor_pos != null, "null value: this.floor_pos");
		Assert(val_floor_pos.Length <= 32767, "this.floor_pos length out of range:", val_floor_pos.Length);
		// Each array is written as a ushort count followed by its items, so a 3-float floor_pos
		// writes 2 + 12 bytes.
		bw.Write((ushort)val_floor_pos.Length);
		for (int i = 0; i < val_floor_pos.Length; i++) {
			bw.Write(val_floor_pos[i]);
		}
		bw.Write(this.timeStamp); //float timeStamp
		bw.Write(sid); //uint32 sid
	}
}
