/*
 * Player sign_in request. Save writes type and then flag as four-byte ints, followed by sid, which
 * gives an eight-byte payload ahead of sid.
 */
using System.IO;

internal class tos_player_sign_in : tos_base
{
    public int type;
    public int flag;

    public override string Typ { get { return "player"; } }
    public override string Key { get { return "sign_in"; } }
    public override string Name { get { return "tos_player_sign_in"; } }
    public override int Id { get { return 131106; } }

    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.type);
        bw.Write(this.flag);
        bw.Write(this.sid);
    }
}
