/*
 * Player message keyed use_item, id 131120; Save writes item_uid as a 4-byte int followed by the
 * base class's sid.
 */
using System.IO;

internal class tos_player_use_item : tos_base
{
    public int item_uid;

    public override string Typ { get { return "player"; } }
    public override string Key { get { return "use_item"; } }
    public override string Name { get { return "tos_player_use_item"; } }
    public override int Id { get { return 131120; } }

    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.item_uid);
        bw.Write(this.sid);
    }
}
