using System.IO;

// No toc_ twin in NetLayer's table, so the Id is inferred: free slot 1, before master.agree_apply.
internal class tos_master_add_master : tos_base
{
    public long id;

    public override string Typ { get { return "master"; } }
    public override string Key { get { return "add_master"; } }
    public override string Name { get { return "tos_master_add_master"; } }
    public override int Id { get { return 589825; } }

    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.id);
        bw.Write(this.sid);
    }
}
