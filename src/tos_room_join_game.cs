using System.IO;

// No toc_ twin in NetLayer's table, so the Id is inferred: free room slot 14.
internal class tos_room_join_game : tos_base
{
    public override string Typ { get { return "room"; } }
    public override string Key { get { return "join_game"; } }
    public override string Name { get { return "tos_room_join_game"; } }
    public override int Id { get { return 393230; } }

    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.sid);
    }
}
