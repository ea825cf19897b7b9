/*
 * Player recharge_welfare_list request with no payload. Save writes only sid, and the Id is left
 * to tell it apart from other requests.
 */
using System.IO;

internal class tos_player_recharge_welfare_list : tos_base
{
    public override string Typ { get { return "player"; } }
    public override string Key { get { return "recharge_welfare_list"; } }
    public override string Name { get { return "tos_player_recharge_welfare_list"; } }
    public override int Id { get { return 131131; } }

    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.sid);
    }
}
