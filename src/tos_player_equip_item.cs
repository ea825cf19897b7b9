/*
 * Player equip_item request. Save writes group and then uid as four-byte ints, then sid. Swapping
 * the two writes would change their meaning on the wire.
 */
using System.IO;

internal class tos_player_equip_item : tos_base
{
    public int group;
    public int uid;

    public override string Typ { get { return "player"; } }
    public override string Key { get { return "equip_item"; } }
    public override string Name { get { return "tos_player_equip_item"; } }
    public override int Id { get { return 131078; } }

    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.group);
        bw.Write(this.uid);
        bw.Write(this.sid);
    }
}
