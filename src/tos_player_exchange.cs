/*
 * Player exchange request. Save writes type and then id as four-byte ints, followed by sid. The id
 * field is unrelated to the Id property.
 */
using System.IO;

internal class tos_player_exchange : tos_base
{
    public int type;
    public int id;

    public override string Typ { get { return "player"; } }
    public override string Key { get { return "exchange"; } }
    public override string Name { get { return "tos_player_exchange"; } }
    public override int Id { get { return 131133; } }

    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.type);
        bw.Write(this.id);
        bw.Write(this.sid);
    }
}
