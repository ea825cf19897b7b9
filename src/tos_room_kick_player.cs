using System.IO;

// No toc_ twin in NetLayer's table, so the Id is inferred: free room slot 7.
internal class tos_room_kick_player : tos_base
{
    public long id;

    public override string Typ { get { return "room"; } }
    public override string Key { get { return "kick_player"; } }
    public override string Name { get { return "tos_room_kick_player"; } }
    public override int Id { get { return 393223; } }

    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.id);
        bw.Write(this.sid);
    }
}
