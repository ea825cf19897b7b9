/*
 * Player message keyed unequip_weapon_accessory, id 131126; Save writes weapon_id and pos as
 * 4-byte little-endian ints, then the base class's sid last, the order a reader must follow.
 */
using System.IO;

internal class tos_player_unequip_weapon_accessory : tos_base
{
    public int weapon_id;
    public int pos;

    public override string Typ { get { return "player"; } }
    public override string Key { get { return "unequip_weapon_accessory"; } }
    public override string Name { get { return "tos_player_unequip_weapon_accessory"; } }
    public override int Id { get { return 131126; } }

    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.weapon_id);
        bw.Write(this.pos);
        bw.Write(this.sid);
    }
}
