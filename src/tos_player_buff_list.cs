/*
 * Player buff_list request with no payload. Save writes only sid, and the Id is what identifies
 * the request.
 */
using System.IO;

internal class tos_player_buff_list : tos_base
{
    public override string Typ { get { return "player"; } }
    public override string Key { get { return "buff_list"; } }
    public override string Name { get { return "tos_player_buff_list"; } }
    public override int Id { get { return 131121; } }

    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.sid);
    }
}
