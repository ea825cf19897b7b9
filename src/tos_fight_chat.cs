/*
 * Encodes an outgoing chat message in the order toc_fight_chat reads it, minus the sender id,
 * ending with the sid.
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
 class tos_fight_chat : tos_base
{
    public int type;
    public string msg; //utf8 string
    public int command_id; //语音命令的id
    public p_audio_chat audio_chat;//语音聊天

	public override string Typ { get {return "fight";} }
	public override string Key { get {return "chat";} }
	public override string Name { get {return "tos_fight_chat";} }
	public override int Id { get {return 262181;} }

	public override void Save(BinaryWriter bw)
	{
		bw.Write(this.type);
		SaveString(bw, this.msg);
		bw.Write(this.command_id);
		var temp_1 = this.audio_chat;
		// Both the audio record and its content are dereferenced below, so neither may be null; an
		// empty byte array writes just a zero length.
		Assert(temp_1 != null, "null value: this.audio_chat", null);
		bw.Write(temp_1.audio_id);
		bw.Write(temp_1.duration);
		var temp_2 = temp_1.content;
		Assert(temp_2 != null, "null value: ary1.content", null);
		// Content length is capped at 32767 by the assert and written as an unsigned 16-bit prefix
		// before the raw bytes; a 100-byte clip writes 2 + 100 bytes.
		Assert(temp_2.Length <= 32767, "ary1.content length out of range:", temp_2.Length);
		bw.Write((ushort)(temp_2.Length));
		bw.Write(temp_2, 0, temp_2.Length);
		bw.Write(this.sid);
	}

}
