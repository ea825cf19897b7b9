using System.IO;

// No toc_ twin in NetLayer's table, so the Id is inferred: joinroom group, free slot 2.
internal class tos_joinroom_join : tos_base
{
    public int channel;
    public string password;
    public int room;
    public bool spectator;

    public override string Typ { get { return "joinroom"; } }
    public override string Key { get { return "join"; } }
    public override string Name { get { return "tos_joinroom_join"; } }
    public override int Id { get { return 327682; } }

    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.channel);
        SaveString(bw, this.password);
        bw.Write(this.room);
        bw.Write(this.spectator);
        bw.Write(this.sid);
    }
}
