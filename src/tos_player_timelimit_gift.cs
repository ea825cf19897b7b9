/*
 * Player timelimit_gift request with no fields. Save writes only sid, so the Id alone names the
 * request.
 */
using System.IO;

internal class tos_player_timelimit_gift : tos_base
{
    public override string Typ { get { return "player"; } }
    public override string Key { get { return "timelimit_gift"; } }
    public override string Name { get { return "tos_player_timelimit_gift"; } }
    public override int Id { get { return 131216; } }

    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.sid);
    }
}
