/*
 * Player chat request. Save writes channel, pid, msg, the nested audio_chat, cost_type, log_type
 * and sid in that order, and the reader must decode them in the same sequence.
 */
using System.IO;

internal class tos_player_chat : tos_base
{
    public int channel;
    public long pid;
    public string msg;
    public p_audio_chat audio_chat;
    public string cost_type;
    public int log_type;

    public override string Typ { get { return "player"; } }
    public override string Key { get { return "chat"; } }
    public override string Name { get { return "tos_player_chat"; } }
    public override int Id { get { return 131082; } }

    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.channel);
        bw.Write(this.pid);
        SaveString(bw, this.msg);
        // audio_chat is serialized by its own Save in the middle of this message, so it must be
        // non-null on every send. The Assert checks this before the call dereferences it.
        Assert(this.audio_chat != null, "null value: this.audio_chat", null);
        this.audio_chat.Save(bw);
        SaveString(bw, this.cost_type);
        bw.Write(this.log_type);
        bw.Write(this.sid);
    }
}
