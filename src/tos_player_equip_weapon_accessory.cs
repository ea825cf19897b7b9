/*
 * Player equip_weapon_accessory request. Save writes weapon_id, accessory_uid and pos as four-byte
 * ints, then sid. The three ints take twelve bytes ahead of sid, in that fixed order.
 */
using System.IO;

internal class tos_player_equip_weapon_accessory : tos_base
{
    public int weapon_id;
    public int accessory_uid;
    public int pos;

    public override string Typ { get { return "player"; } }
    public override string Key { get { return "equip_weapon_accessory"; } }
    public override string Name { get { return "tos_player_equip_weapon_accessory"; } }
    public override int Id { get { return 131125; } }

    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.weapon_id);
        bw.Write(this.accessory_uid);
        bw.Write(this.pos);
        bw.Write(this.sid);
    }
}
