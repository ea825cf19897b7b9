/*
 * Player message keyed use_exchange_code, id 131100; Save writes exchange_code through the base
 * class's SaveString, then sid, so the string's byte layout comes from that helper.
 */
using System.IO;

internal class tos_player_use_exchange_code : tos_base
{
    public string exchange_code;

    public override string Typ { get { return "player"; } }
    public override string Key { get { return "use_exchange_code"; } }
    public override string Name { get { return "tos_player_use_exchange_code"; } }
    public override int Id { get { return 131100; } }

    public override void Save(BinaryWriter bw)
    {
        SaveString(bw, this.exchange_code);
        bw.Write(this.sid);
    }
}
