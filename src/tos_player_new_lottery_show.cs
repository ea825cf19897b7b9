/*
 * Player new_lottery_show request. Save writes type as a four-byte int followed by sid, so type is
 * the only payload before sid.
 */
using System.IO;

internal class tos_player_new_lottery_show : tos_base
{
    public int type;

    public override string Typ { get { return "player"; } }
    public override string Key { get { return "new_lottery_show"; } }
    public override string Name { get { return "tos_player_new_lottery_show"; } }
    public override int Id { get { return 131208; } }

    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.type);
        bw.Write(this.sid);
    }
}
