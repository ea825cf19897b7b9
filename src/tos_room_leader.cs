using System.IO;

// No toc_ twin in NetLayer's table, so the Id is inferred: free room slot 4 (rule is 5).
internal class tos_room_leader : tos_base
{
    public long id;

    public override string Typ { get { return "room"; } }
    public override string Key { get { return "leader"; } }
    public override string Name { get { return "tos_room_leader"; } }
    public override int Id { get { return 393220; } }

    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.id);
        bw.Write(this.sid);
    }
}
