/*
 * Decodes a hit report: a list of per-target results, then the hit type, attack index, skill,
 * attacker position and finally the from id inherited through toc_fight_base, followed by the sid.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using Order = System.Int32;
using Order_list = System.Collections.Generic.List<System.Int32>;
using Dword = System.Int32;
using Dword_list = System.Collections.Generic.List<System.Int32>;
using Qword = System.Int64;
using Str = System.String;
using Vector3 = UnityEngine.Vector3;

class toc_fight_hit : toc_fight_base
{
    public p_hit_info_toc[] hitList;
    public int hitType;
    public int atkIdx;
    public int skillId;
    //技能攻击者位置
    public Vector3 fromPos;	
	

	public override string Typ { get {return "fight";} }
	public override string Key { get {return "hit";} }
	public override string Name { get {return "toc_fight_hit";} }
	public override int Id { get {return 262182;} }

	public override void Load(BinaryReader br)
	{
		// Each entry is four 32-bit ints, a one-byte bool and one byte of hurt type, 18 bytes in
		// all, so ten targets take 2 + 180 bytes before the trailing fields.
		var temp_1 = br.ReadUInt16();
		var temp_2 = new p_hit_info_toc[temp_1];
		for (int temp_3 = 0 ; temp_3 < temp_1 ; ++temp_3) {
		var temp_4 = new p_hit_info_toc();
		temp_4.actorId = br.ReadInt32();
		temp_4.bodyPart = br.ReadInt32();
		temp_4.life = br.ReadInt32();
		temp_4.armor = br.ReadInt32();
		temp_4.die = br.ReadBoolean();
		temp_4.hurtType = br.ReadByte();
		temp_2[temp_3] = temp_4;
		}
		this.hitList = temp_2;
		this.hitType = br.ReadInt32();
		this.atkIdx = br.ReadInt32();
		this.skillId = br.ReadInt32();
		// The position is read as three floats in x, y, z order.
		var temp_5 = new Vector3();
		temp_5.x = br.ReadSingle();
		temp_5.y = br.ReadSingle();
		temp_5.z = br.ReadSingle();
		this.fromPos = temp_5;
		this.from = br.ReadInt32();
		this.sid = br.ReadUInt32();
	}

}
