using System.IO;

// No toc_ twin in NetLayer's table, so the Id is inferred: joinroom group, next after quick_join.
internal class tos_joinroom_follow : tos_base
{
    public string password;
    public long roleid;
    public bool spectator;

    public override string Typ { get { return "joinroom"; } }
    public override string Key { get { return "follow"; } }
    public override string Name { get { return "tos_joinroom_follow"; } }
    public override int Id { get { return 327684; } }

    public override void Save(BinaryWriter bw)
    {
        SaveString(bw, this.password);
        bw.Write(this.roleid);
        bw.Write(this.spectator);
        bw.Write(this.sid);
    }
}
