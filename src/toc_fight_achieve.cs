/*
 * Decodes an achievement notice from a binary stream: a count-prefixed list of strings, then the
 * from and to bounds, then the sid.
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

/// <summary>成就通知</summary>
class toc_fight_achieve : toc_base
{
    public string[] achieve_list;//act_ids
    /// <summary>可领取奖励的始末ID，已经领过的，不必推送，没领的也不必推送的区间</summary>
    public int from;
    public int to;

	public override string Typ { get {return "fight";} }
	public override string Key { get {return "achieve";} }
	public override string Name { get {return "toc_fight_achieve";} }
	public override int Id { get {return 262192;} }

	public override void Load(BinaryReader br)
	{
		// The element count is an unsigned 16-bit prefix, so the list holds 0 to 65535 entries; a
		// count of zero gives an empty array rather than null.
		var temp_1 = br.ReadUInt16();
		var temp_2 = new string[temp_1];
		for (int temp_3 = 0 ; temp_3 < temp_1 ; ++temp_3) {
		temp_2[temp_3] = LoadString(br);
		}
		this.achieve_list = temp_2;
		this.from = br.ReadInt32();
		this.to = br.ReadInt32();
		this.sid = br.ReadUInt32();
	}

}
