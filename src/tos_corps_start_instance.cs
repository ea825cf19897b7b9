using System.IO;

// No toc_ twin in NetLayer's table, so the Id is inferred: free slot after corps.open_instance (458787).
internal class tos_corps_start_instance : tos_base
{
    public override string Typ { get { return "corps"; } }
    public override string Key { get { return "start_instance"; } }
    public override string Name { get { return "tos_corps_start_instance"; } }
    public override int Id { get { return 458788; } }

    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.sid);
    }
}
