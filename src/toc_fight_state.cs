/*
 * Decodes a state change from the fight module, reading a p_fight_state of four ints (state,
 * round, last_win and final_win) and then the sid.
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

/// <summary>状态，发送由这个状态转换为fight模块指定的状态</summary>
class toc_fight_state : toc_base
{
    public p_fight_state state;

	public override string Typ { get {return "fight";} }
	public override string Key { get {return "state";} }
	public override string Name { get {return "toc_fight_state";} }
	public override int Id { get {return 262179;} }

	public override void Load(BinaryReader br)
	{
		// The record is created anew on each Load, so a previously held state object is replaced,
		// not updated in place.
		var temp_2 = new p_fight_state();
		temp_2.state = br.ReadInt32();
		temp_2.round = br.ReadInt32();
		temp_2.last_win = br.ReadInt32();
		temp_2.final_win = br.ReadInt32();
		this.state = temp_2;
		this.sid = br.ReadUInt32();
	}

}
