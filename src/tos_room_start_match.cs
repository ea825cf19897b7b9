using System.IO;

// No toc_ twin in NetLayer's table, so the Id is inferred: free room slot 26, before room.match_time.
internal class tos_room_start_match : tos_base
{
    public override string Typ { get { return "room"; } }
    public override string Key { get { return "start_match"; } }
    public override string Name { get { return "tos_room_start_match"; } }
    public override int Id { get { return 393242; } }

    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.sid);
    }
}
