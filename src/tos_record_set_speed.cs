using System.IO;

// No toc_ twin in NetLayer's table, so the Id is inferred: free record slot 3.
internal class tos_record_set_speed : tos_base
{
    public int speed;
    public bool by_center;

    public override string Typ { get { return "record"; } }
    public override string Key { get { return "set_speed"; } }
    public override string Name { get { return "tos_record_set_speed"; } }
    public override int Id { get { return 851971; } }

    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.speed);
        bw.Write(this.by_center);
        bw.Write(this.sid);
    }
}
