using System.IO;

// No toc_ twin in NetLayer's table, so the Id is inferred: free room slot 2.
internal class tos_room_ready : tos_base
{
    public bool ready;

    public override string Typ { get { return "room"; } }
    public override string Key { get { return "ready"; } }
    public override string Name { get { return "tos_room_ready"; } }
    public override int Id { get { return 393218; } }

    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.ready);
        bw.Write(this.sid);
    }
}
