/*
 * Player cash_gain_info request that carries no fields. Save writes only sid, and the Id is left
 * to name the request.
 */
using System.IO;

internal class tos_player_cash_gain_info : tos_base
{
    public override string Typ { get { return "player"; } }
    public override string Key { get { return "cash_gain_info"; } }
    public override string Name { get { return "tos_player_cash_gain_info"; } }
    public override int Id { get { return 131148; } }

    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.sid);
    }
}
