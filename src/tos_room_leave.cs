using System.IO;

// No toc_ twin in NetLayer's table, so the Id is inferred: free room slot 1.
internal class tos_room_leave : tos_base
{
    public override string Typ { get { return "room"; } }
    public override string Key { get { return "leave"; } }
    public override string Name { get { return "tos_room_leave"; } }
    public override int Id { get { return 393217; } }

    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.sid);
    }
}
