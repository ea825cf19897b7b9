/*
 * Player item_equip_data request with no payload. Save writes only sid, so the body holds just
 * that one value.
 */
using System.IO;

internal class tos_player_item_equip_data : tos_base
{
    public override string Typ { get { return "player"; } }
    public override string Key { get { return "item_equip_data"; } }
    public override string Name { get { return "tos_player_item_equip_data"; } }
    public override int Id { get { return 131076; } }

    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.sid);
    }
}
