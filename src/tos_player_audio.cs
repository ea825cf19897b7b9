/*
 * Player audio request. Save writes audio_id as a four-byte int followed by sid, so audio_id is
 * the only payload that comes before sid.
 */
using System.IO;

internal class tos_player_audio : tos_base
{
    public int audio_id;

    public override string Typ { get { return "player"; } }
    public override string Key { get { return "audio"; } }
    public override string Name { get { return "tos_player_audio"; } }
    public override int Id { get { return 131084; } }

    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.audio_id);
        bw.Write(this.sid);
    }
}
