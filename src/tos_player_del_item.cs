using System.IO;

// No toc_ twin in NetLayer's table, so the Id is inferred: free slot before player.rename/use_item.
internal class tos_player_del_item : tos_base
{
    public int uid;

    public override string Typ { get { return "player"; } }
    public override string Key { get { return "del_item"; } }
    public override string Name { get { return "tos_player_del_item"; } }
    public override int Id { get { return 131118; } }

    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.uid);
        bw.Write(this.sid);
    }
}
