/*
 * Player subtype_room_list request. Save passes subtype to SaveString and then writes sid, so
 * subtype is the only payload.
 */
using System.IO;

internal class tos_player_subtype_room_list : tos_base
{
    public string subtype;

    public override string Typ { get { return "player"; } }
    public override string Key { get { return "subtype_room_list"; } }
    public override string Name { get { return "tos_player_subtype_room_list"; } }
    public override int Id { get { return 131213; } }

    public override void Save(BinaryWriter bw)
    {
        SaveString(bw, this.subtype);
        bw.Write(this.sid);
    }
}
