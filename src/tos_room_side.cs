using System.IO;

// No toc_ twin in NetLayer's table, so the Id is inferred: free room slot 3.
internal class tos_room_side : tos_base
{
    public int side;

    public override string Typ { get { return "room"; } }
    public override string Key { get { return "side"; } }
    public override string Name { get { return "tos_room_side"; } }
    public override int Id { get { return 393219; } }

    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.side);
        bw.Write(this.sid);
    }
}
