using System.IO;

// No toc_ twin in NetLayer's table, so the Id is inferred: free room slot 17.
internal class tos_room_robot : tos_base
{
    public int index;
    public int pos;

    public override string Typ { get { return "room"; } }
    public override string Key { get { return "robot"; } }
    public override string Name { get { return "tos_room_robot"; } }
    public override int Id { get { return 393233; } }

    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.index);
        bw.Write(this.pos);
        bw.Write(this.sid);
    }
}
