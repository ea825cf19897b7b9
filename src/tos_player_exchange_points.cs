/*
 * Player exchange_points request. Save writes op_code as a four-byte int and then sid, so op_code
 * is always the first value in the body.
 */
using System.IO;

internal class tos_player_exchange_points : tos_base
{
    public int op_code;

    public override string Typ { get { return "player"; } }
    public override string Key { get { return "exchange_points"; } }
    public override string Name { get { return "tos_player_exchange_points"; } }
    public override int Id { get { return 131145; } }

    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.op_code);
        bw.Write(this.sid);
    }
}
