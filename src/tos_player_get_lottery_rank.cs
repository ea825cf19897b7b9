/*
 * Player get_lottery_rank request with no fields. Save writes only sid, so the Id alone says what
 * is being asked for.
 */
using System.IO;

internal class tos_player_get_lottery_rank : tos_base
{
    public override string Typ { get { return "player"; } }
    public override string Key { get { return "get_lottery_rank"; } }
    public override string Name { get { return "tos_player_get_lottery_rank"; } }
    public override int Id { get { return 131140; } }

    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.sid);
    }
}
