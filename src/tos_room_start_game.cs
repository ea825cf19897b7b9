using System.IO;

// No toc_ twin in NetLayer's table, so the Id is inferred: free room slot 8.
internal class tos_room_start_game : tos_base
{
    public override string Typ { get { return "room"; } }
    public override string Key { get { return "start_game"; } }
    public override string Name { get { return "tos_room_start_game"; } }
    public override int Id { get { return 393224; } }

    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.sid);
    }
}
