/*
 * Player room_invitelist request. Save writes is_friend as a one-byte bool, stage as a four-byte
 * int, stage_type through SaveString, and then sid. The reader must decode them in that order.
 */
using System.IO;

internal class tos_player_room_invitelist : tos_base
{
    public bool is_friend;
    public int stage;
    public string stage_type;

    public override string Typ { get { return "player"; } }
    public override string Key { get { return "room_invitelist"; } }
    public override string Name { get { return "tos_player_room_invitelist"; } }
    public override int Id { get { return 131104; } }

    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.is_friend);
        bw.Write(this.stage);
        SaveString(bw, this.stage_type);
        bw.Write(this.sid);
    }
}
