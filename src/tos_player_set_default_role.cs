/*
 * Player set_default_role request. Save writes role_uid and then camp as four-byte ints, followed
 * by sid, and the reader must take them in that order.
 */
using System.IO;

internal class tos_player_set_default_role : tos_base
{
    public int role_uid;
    public int camp;

    public override string Typ { get { return "player"; } }
    public override string Key { get { return "set_default_role"; } }
    public override string Name { get { return "tos_player_set_default_role"; } }
    public override int Id { get { return 131080; } }

    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.role_uid);
        bw.Write(this.camp);
        bw.Write(this.sid);
    }
}
