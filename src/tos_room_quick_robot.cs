using System.IO;

// No toc_ twin in NetLayer's table, so the Id is inferred: free room slot 19.
internal class tos_room_quick_robot : tos_base
{
    public override string Typ { get { return "room"; } }
    public override string Key { get { return "quick_robot"; } }
    public override string Name { get { return "tos_room_quick_robot"; } }
    public override int Id { get { return 393235; } }

    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.sid);
    }
}
