using System.IO;

// No toc_ twin in NetLayer's table, so the Id is inferred: joinroom group, next after follow.
internal class tos_joinroom_accept_invite : tos_base
{
    public int channel;
    public int room;

    public override string Typ { get { return "joinroom"; } }
    public override string Key { get { return "accept_invite"; } }
    public override string Name { get { return "tos_joinroom_accept_invite"; } }
    public override int Id { get { return 327685; } }

    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.channel);
        bw.Write(this.room);
        bw.Write(this.sid);
    }
}
