/*
 * Player message keyed update_tag, id 131204; Save writes tag_id and then value as 4-byte ints,
 * followed by the base class's sid.
 */
using System.IO;

internal class tos_player_update_tag : tos_base
{
    public int tag_id;
    public int value;

    public override string Typ { get { return "player"; } }
    public override string Key { get { return "update_tag"; } }
    public override string Name { get { return "tos_player_update_tag"; } }
    public override int Id { get { return 131204; } }

    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.tag_id);
        bw.Write(this.value);
        bw.Write(this.sid);
    }
}
