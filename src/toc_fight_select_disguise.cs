/*
 * Decodes a list of disguise ids as a count-prefixed array of 32-bit ints, then the sid.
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

class toc_fight_select_disguise : toc_base
{
    public int[] disguise_list;

	public override string Typ { get {return "fight";} }
	public override string Key { get {return "select_disguise";} }
	public override string Name { get {return "toc_fight_select_disguise";} }
	public override int Id { get {return 262201;} }

	public override void Load(BinaryReader br)
	{
		// With a 16-bit count the array holds at most 65535 ids; a count of 3 consumes 2 + 12
		// bytes before the sid.
		var temp_1 = br.ReadUInt16();
		var temp_2 = new int[temp_1];
		for (int temp_3 = 0 ; temp_3 < temp_1 ; ++temp_3) {
		temp_2[temp_3] = br.ReadInt32();
		}
		this.disguise_list = temp_2;
		this.sid = br.ReadUInt32();
	}

}
