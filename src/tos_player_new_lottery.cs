/*
 * Player new_lottery request. Save writes lottery_type and then time as four-byte ints, then sid.
 * This is the lottery request's layout with time added, under another Id.
 */
using System.IO;

internal class tos_player_new_lottery : tos_base
{
    public int lottery_type;
    public int time;

    public override string Typ { get { return "player"; } }
    public override string Key { get { return "new_lottery"; } }
    public override string Name { get { return "tos_player_new_lottery"; } }
    public override int Id { get { return 131142; } }

    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.lottery_type);
        bw.Write(this.time);
        bw.Write(this.sid);
    }
}
