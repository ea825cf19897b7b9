/*
 * Player message keyed welfare_data, id 131107, with no fields of its own; Save writes only the
 * base class's sid.
 */
using System.IO;

internal class tos_player_welfare_data : tos_base
{
    public override string Typ { get { return "player"; } }
    public override string Key { get { return "welfare_data"; } }
    public override string Name { get { return "tos_player_welfare_data"; } }
    public override int Id { get { return 131107; } }

    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.sid);
    }
}
