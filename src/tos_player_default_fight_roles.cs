/*
 * Player default_fight_roles request with no fields. Save writes only sid, and the Id alone
 * identifies the request.
 */
using System.IO;

internal class tos_player_default_fight_roles : tos_base
{
    public override string Typ { get { return "player"; } }
    public override string Key { get { return "default_fight_roles"; } }
    public override string Name { get { return "tos_player_default_fight_roles"; } }
    public override int Id { get { return 131114; } }

    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.sid);
    }
}
