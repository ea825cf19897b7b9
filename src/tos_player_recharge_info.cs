/*
 * Player recharge_info request with no fields. Save writes only sid, so the Id alone names the
 * request.
 */
using System.IO;

internal class tos_player_recharge_info : tos_base
{
    public override string Typ { get { return "player"; } }
    public override string Key { get { return "recharge_info"; } }
    public override string Name { get { return "tos_player_recharge_info"; } }
    public override int Id { get { return 131136; } }

    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.sid);
    }
}
