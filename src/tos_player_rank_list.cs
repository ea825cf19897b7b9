/*
 * Player rank_list request. Save passes name to SaveString, then writes page as a four-byte int,
 * then sid. The string comes first, so where page sits depends on how SaveString encodes name.
 */
using System.IO;

internal class tos_player_rank_list : tos_base
{
    public string name;
    public int page;

    public override string Typ { get { return "player"; } }
    public override string Key { get { return "rank_list"; } }
    public override string Name { get { return "tos_player_rank_list"; } }
    public override int Id { get { return 131085; } }

    public override void Save(BinaryWriter bw)
    {
        SaveString(bw, this.name);
        bw.Write(this.page);
        bw.Write(this.sid);
    }
}
