using System.IO;

// No toc_ twin in NetLayer's table, so the Id is inferred: free slot after legion.create_legion.
internal class tos_legion_search_name : tos_base
{
    public string legion_name;

    public override string Typ { get { return "legion"; } }
    public override string Key { get { return "search_name"; } }
    public override string Name { get { return "tos_legion_search_name"; } }
    public override int Id { get { return 655362; } }

    public override void Save(BinaryWriter bw)
    {
        SaveString(bw, this.legion_name);
        bw.Write(this.sid);
    }
}
