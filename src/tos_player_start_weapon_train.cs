/*
 * Player start_weapon_train request. Save writes index, weapon_uid, time_opt and ratio_opt as
 * four-byte ints, then sid. That gives sixteen bytes of payload, in this fixed order, before sid.
 */
using System.IO;

internal class tos_player_start_weapon_train : tos_base
{
    public int index;
    public int weapon_uid;
    public int time_opt;
    public int ratio_opt;

    public override string Typ { get { return "player"; } }
    public override string Key { get { return "start_weapon_train"; } }
    public override string Name { get { return "tos_player_start_weapon_train"; } }
    public override int Id { get { return 131089; } }

    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.index);
        bw.Write(this.weapon_uid);
        bw.Write(this.time_opt);
        bw.Write(this.ratio_opt);
        bw.Write(this.sid);
    }
}
