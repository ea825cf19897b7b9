/*
 * Decodes the confirmation of joining as a spectator, filling one p_fight_spectator record and
 * then reading the trailing sid.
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

/// <summary>加入观战成功</summary>
class toc_fight_join_spectator : toc_base
{
    public p_fight_spectator spectator;

	public override string Typ { get {return "fight";} }
	public override string Key { get {return "join_spectator";} }
	public override string Name { get {return "toc_fight_join_spectator";} }
	public override int Id { get {return 262184;} }

	public override void Load(BinaryReader br)
	{
		// The record is read inline: a 64-bit player id, then name, icon, corps id, corps name and
		// level; the strings sit between fixed-width fields, so the reads must keep this order.
		var temp_2 = new p_fight_spectator();
		temp_2.player_id = br.ReadInt64();
		temp_2.name = LoadString(br);
		temp_2.icon = br.ReadInt32();
		temp_2.corps_id = br.ReadInt32();
		temp_2.corps_name = LoadString(br);
		temp_2.level = br.ReadInt32();
		this.spectator = temp_2;
		this.sid = br.ReadUInt32();
	}

}
