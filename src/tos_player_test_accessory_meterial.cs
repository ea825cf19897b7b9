/*
 * Player test_accessory_meterial request. Save writes a length, then each meterial_list entry as a
 * four-byte int, then sid. This is the same layout as buyback_weapon_accessory.
 */
using System.IO;

internal class tos_player_test_accessory_meterial : tos_base
{
    public int[] meterial_list;

    public override string Typ { get { return "player"; } }
    public override string Key { get { return "test_accessory_meterial"; } }
    public override string Name { get { return "tos_player_test_accessory_meterial"; } }
    public override int Id { get { return 131124; } }

    public override void Save(BinaryWriter bw)
    {
        int[] meterial_list_v = this.meterial_list;
        Assert(meterial_list_v != null, "null value: this.meterial_list", null);
        Assert(meterial_list_v.Length <= 32767, "this.meterial_list length out of range:", meterial_list_v.Length);
        // The length is written as a ushort, so the Assert above caps it at 32767. An empty array
        // still writes a zero count before sid.
        bw.Write((ushort)meterial_list_v.Length);
        for (int i = 0; i < meterial_list_v.Length; i++) {
            bw.Write(meterial_list_v[i]);
        }
        bw.Write(this.sid);
    }
}
