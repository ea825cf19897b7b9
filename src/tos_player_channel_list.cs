/*
 * Player channel_list request with no payload. Save writes only sid, so the body is that single
 * value.
 */
using System.IO;
internal class tos_player_channel_list : tos_base
{
    public override string Typ { get { return "player"; } }
    public override string Key { get { return "channel_list"; } }
    public override string Name { get { return "tos_player_channel_list"; } }
    public override int Id { get { return 131144; } }

    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.sid);
    }
}
