/*
 * Decodes a chat message received during a fight, with text, a voice command id and an embedded
 * audio clip; its Id matches tos_fight_chat, which writes the same layout without the leading
 * 64-bit sender.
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

/** fight发送的聊天数据
 * type: 0 全体广播， 1阵营广播， 2队伍内部
 */
 class toc_fight_chat : toc_base
{
    public long from;
    public int type;
    public string msg; //utf8 string
    public int command_id; //语音命令的id
    public p_audio_chat audio_chat;//语音聊天

	public override string Typ { get {return "fight";} }
	public override string Key { get {return "chat";} }
	public override string Name { get {return "toc_fight_chat";} }
	public override int Id { get {return 262181;} }

	public override void Load(BinaryReader br)
	{
		this.from = br.ReadInt64();
		this.type = br.ReadInt32();
		this.msg = LoadString(br);
		this.command_id = br.ReadInt32();
		// A new audio record is built on every call, even for an empty clip; its bytes follow a
		// 16-bit length prefix, so a clip of 0 bytes reads only the two prefix bytes.
		var temp_2 = new p_audio_chat();
		temp_2.audio_id = br.ReadInt32();
		temp_2.duration = br.ReadInt32();
		var temp_8 = br.ReadUInt16();
		temp_2.content = br.ReadBytes(temp_8);
		this.audio_chat = temp_2;
		this.sid = br.ReadUInt32();
	}

}
