using System.IO;

// No toc_ twin in NetLayer's table, so the Id is inferred: free record slot 2 (history_list is 1).
internal class tos_record_watch_record : tos_base
{
    public long id;
    public bool by_center;

    public override string Typ { get { return "record"; } }
    public override string Key { get { return "watch_record"; } }
    public override string Name { get { return "tos_record_watch_record"; } }
    public override int Id { get { return 851970; } }

    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.id);
        bw.Write(this.by_center);
        bw.Write(this.sid);
    }
}
