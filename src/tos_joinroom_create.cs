using System.IO;

// No toc_ twin in NetLayer's table, so the Id is inferred: joinroom group, free slot 1 (quick_join is 327683).
internal class tos_joinroom_create : tos_base
{
    public int channel;
    public int stage;

    public override string Typ { get { return "joinroom"; } }
    public override string Key { get { return "create"; } }
    public override string Name { get { return "tos_joinroom_create"; } }
    public override int Id { get { return 327681; } }

    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.channel);
        bw.Write(this.stage);
        bw.Write(this.sid);
    }
}
