/*
 * Player stop_weapon_train request. Save writes index and quicken as four-byte ints, then sid.
 * index takes the same first slot as it does in start_weapon_train.
 */
using System.IO;

internal class tos_player_stop_weapon_train : tos_base
{
    public int index;
    public int quicken;

    public override string Typ { get { return "player"; } }
    public override string Key { get { return "stop_weapon_train"; } }
    public override string Name { get { return "tos_player_stop_weapon_train"; } }
    public override int Id { get { return 131090; } }

    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.index);
        bw.Write(this.quicken);
        bw.Write(this.sid);
    }
}
