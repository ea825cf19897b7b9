/*
 * Declares the record for a dynamic scene item and decodes a message carrying a list of them, each
 * with an id and variable-length position and scale arrays.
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

/// <summary>动态场景迷你物品</summary>
class p_scene_item_toc
{

    /// <summary>物品id</summary>
    public int id;

    /// <summary>位置</summary>
    public float[] pos;

    /// <summary>大小</summary>
    public float[] scale;
	
}

/// <summary>动态场景迷你物品</summary>
class toc_fight_scene_items : toc_base
{
    public p_scene_item_toc[] list;

	public override string Typ { get {return "fight";} }
	public override string Key { get {return "scene_items";} }
	public override string Name { get {return "toc_fight_scene_items";} }
	public override int Id { get {return 262205;} }

	public override void Load(BinaryReader br)
	{
		// Outer and inner counts are all unsigned 16-bit prefixes, and nothing checks that pos or
		// scale hold three values; an item with three floats in each takes 4 + 2 + 12 + 2 + 12 =
		// 32 bytes.
		var temp_1 = br.ReadUInt16();
		var temp_2 = new p_scene_item_toc[temp_1];
		for (int temp_3 = 0 ; temp_3 < temp_1 ; ++temp_3) {
		var temp_4 = new p_scene_item_toc();
		temp_4.id = br.ReadInt32();
		var temp_5 = br.ReadUInt16();
		var temp_6 = new float[temp_5];
		for (int temp_7 = 0 ; temp_7 < temp_5 ; ++temp_7) {
		temp_6[temp_7] = br.ReadSingle();
		}
		temp_4.pos = temp_6;
		var temp_8 = br.ReadUInt16();
		var temp_9 = new float[temp_8];
		for (int temp_10 = 0 ; temp_10 < temp_8 ; ++temp_10) {
		temp_9[temp_10] = br.ReadSingle();
		}
		temp_4.scale = temp_9;
		temp_2[temp_3] = temp_4;
		}
		this.list = temp_2;
		// The inherited sid follows the last item.
		this.sid = br.ReadUInt32();
	}

}
