/*
 * Player mall_record request with no fields. Save writes only sid, and the Id is left to name the
 * request.
 */
using System.IO;

internal class tos_player_mall_record : tos_base
{
    public override string Typ { get { return "player"; } }
    public override string Key { get { return "mall_record"; } }
    public override string Name { get { return "tos_player_mall_record"; } }
    public override int Id { get { return 131166; } }

    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.sid);
    }
}
