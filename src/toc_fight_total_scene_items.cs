/*
 * Decodes a list of 32-bit ints preceded by a 16-bit count, then the sid.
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

/// <summary>当前场景出现动态场景迷你物品的总数</summary>
class toc_fight_total_scene_items : toc_base
{
    public int[] list;

	public override string Typ { get {return "fight";} }
	public override string Key { get {return "total_scene_items";} }
	public override string Name { get {return "toc_fight_total_scene_items";} }
	public override int Id { get {return 262206;} }

	public override void Load(BinaryReader br)
	{
		// The layout matches toc_fight_select_disguise; an empty list still costs two bytes, and
		// five entries take 2 + 20 bytes.
		var temp_1 = br.ReadUInt16();
		var temp_2 = new int[temp_1];
		for (int temp_3 = 0 ; temp_3 < temp_1 ; ++temp_3) {
		temp_2[temp_3] = br.ReadInt32();
		}
		this.list = temp_2;
		this.sid = br.ReadUInt32();
	}

}
