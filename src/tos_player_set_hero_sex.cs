/*
 * Player set_hero_sex request. Save writes sex as a four-byte int and then sid, so sex is the only
 * payload.
 */
using System.IO;

internal class tos_player_set_hero_sex : tos_base
{
    public int sex;

    public override string Typ { get { return "player"; } }
    public override string Key { get { return "set_hero_sex"; } }
    public override string Name { get { return "tos_player_set_hero_sex"; } }
    public override int Id { get { return 131221; } }

    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.sex);
        bw.Write(this.sid);
    }
}
