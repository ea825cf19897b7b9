/*
 * Decodes the notice that a vote to kick a player has started, reading the sponsor, the kicked
 * player and the reason in a fixed wire order.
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

/// <summary>发起投票踢人</summary>
class toc_fight_begin_vote_kick : toc_base
{
    public string sponsor_name;
    public int sponsor_id;
    public string kicked_player_name;
    public int kicked_player_id;
    public string reason;

	public override string Typ { get {return "fight";} }
	public override string Key { get {return "begin_vote_kick";} }
	public override string Name { get {return "toc_fight_begin_vote_kick";} }
	public override int Id { get {return 262187;} }

	public override void Load(BinaryReader br)
	{
		// Strings and 32-bit ids alternate, so reordering any read shifts every later field; sid,
		// inherited from the base class, closes the message.
		this.sponsor_name = LoadString(br);
		this.sponsor_id = br.ReadInt32();
		this.kicked_player_name = LoadString(br);
		this.kicked_player_id = br.ReadInt32();
		this.reason = LoadString(br);
		this.sid = br.ReadUInt32();
	}

}
