/*
 * Player room_list request. Save writes channel as a four-byte int followed by sid, so channel is
 * the only payload.
 */
using System.IO;

internal class tos_player_room_list : tos_base
{
    public int channel;

    public override string Typ { get { return "player"; } }
    public override string Key { get { return "room_list"; } }
    public override string Name { get { return "tos_player_room_list"; } }
    public override int Id { get { return 131123; } }

    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.channel);
        bw.Write(this.sid);
    }
}
