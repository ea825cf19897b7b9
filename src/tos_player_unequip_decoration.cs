/*
 * Player unequip_decoration request. Save writes group and then part as four-byte ints, followed
 * by sid. group takes the same first slot as it does in equip_item.
 */
using System.IO;

internal class tos_player_unequip_decoration : tos_base
{
    public int group;
    public int part;

    public override string Typ { get { return "player"; } }
    public override string Key { get { return "unequip_decoration"; } }
    public override string Name { get { return "tos_player_unequip_decoration"; } }
    public override int Id { get { return 131228; } }

    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.group);
        bw.Write(this.part);
        bw.Write(this.sid);
    }
}
