/*
 * Player my_ranks request without fields. Save writes only sid, and the Id identifies the request.
 */
using System.IO;

internal class tos_player_my_ranks : tos_base
{
    public override string Typ { get { return "player"; } }
    public override string Key { get { return "my_ranks"; } }
    public override string Name { get { return "tos_player_my_ranks"; } }
    public override int Id { get { return 131101; } }

    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.sid);
    }
}
