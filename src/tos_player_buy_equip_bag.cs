/*
 * Player buy_equip_bag request with no fields. Save writes only sid, so nothing needs to be set
 * before the request is sent.
 */
using System.IO;

internal class tos_player_buy_equip_bag : tos_base
{
    public override string Typ { get { return "player"; } }
    public override string Key { get { return "buy_equip_bag"; } }
    public override string Name { get { return "tos_player_buy_equip_bag"; } }
    public override int Id { get { return 131079; } }

    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.sid);
    }
}
