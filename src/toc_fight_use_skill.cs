/*
 * Decodes the fight use_skill message in this order: the skill id, an Int64 tauntedPlayerId, a
 * float position array, a target id array, a skill_param string, the inherited from field, and the
 * sid.
 */
using System;
using System.IO;


class toc_fight_use_skill : toc_fight_base
{
	public override string Typ { get { return "fight"; } }
	public override string Key { get { return "use_skill"; } }
	public override string Name { get { return "toc_fight_use_skill"; } }
	public override int Id { get { return 262176; } }


	public int skill_id;
	public Int64 tauntedPlayerId;
	public float[] pos;
	public int[] target_ids;
	/// <summary>
	/// Load replaces this empty default with whatever LoadString returns.
	/// </summary>
	public string skill_param = "";

	public override void Load(BinaryReader br)
	{
		this.skill_id = br.ReadInt32();
		this.tauntedPlayerId = br.ReadInt64();
		int _pos_len = br.ReadUInt16();
		var _pos = new float[_pos_len];
		for (int i = 0; i < _pos_len; ++i) {
			_pos[i] = br.ReadSingle();
		}
		this.pos = _pos;
		int _target_ids_len = br.ReadUInt16();
		var _target_ids = new int[_target_ids_len];
		for (int i = 0; i < _target_ids_len; ++i) {
			_target_ids[i] = br.ReadInt32();
		}
		this.target_ids = _target_ids;
		this.skill_param = LoadString(br);
		this.from = br.ReadInt32();
		this.sid = br.ReadUInt32();
	}
}
