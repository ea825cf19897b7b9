/*
 * Player buyback_weapon_accessory request. Save writes a count of the accessorys entries, then
 * each entry as a four-byte int, then sid.
 */
using System.IO;

internal class tos_player_buyback_weapon_accessory : tos_base
{
    public int[] accessorys;

    public override string Typ { get { return "player"; } }
    public override string Key { get { return "buyback_weapon_accessory"; } }
    public override string Name { get { return "tos_player_buyback_weapon_accessory"; } }
    public override int Id { get { return 131127; } }

    public override void Save(BinaryWriter bw)
    {
        int[] accessorys_v = this.accessorys;
        Assert(accessorys_v != null, "null value: this.accessorys", null);
        Assert(accessorys_v.Length <= 32767, "this.accessorys length out of range:", accessorys_v.Length);
        // The count is written as a two-byte ushort, which is why the Assert above keeps the
        // length at or below 32767. For example, three entries give a 2-byte count plus 12 bytes
        // of entries before sid.
        bw.Write((ushort)accessorys_v.Length);
        for (int i = 0; i < accessorys_v.Length; i++) {
            bw.Write(accessorys_v[i]);
        }
        bw.Write(this.sid);
    }
}
