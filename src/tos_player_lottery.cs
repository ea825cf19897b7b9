/*
 * Player lottery request. Save writes lottery_type as a four-byte int and then sid, so
 * lottery_type is the first value in the body.
 */
using System.IO;

internal class tos_player_lottery : tos_base
{
    public int lottery_type;

    public override string Typ { get { return "player"; } }
    public override string Key { get { return "lottery"; } }
    public override string Name { get { return "tos_player_lottery"; } }
    public override int Id { get { return 131139; } }

    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.lottery_type);
        bw.Write(this.sid);
    }
}
