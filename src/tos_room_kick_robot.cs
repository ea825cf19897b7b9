using System.IO;

// No toc_ twin in NetLayer's table, so the Id is inferred: free room slot 18.
internal class tos_room_kick_robot : tos_base
{
    public long id;

    public override string Typ { get { return "room"; } }
    public override string Key { get { return "kick_robot"; } }
    public override string Name { get { return "tos_room_kick_robot"; } }
    public override int Id { get { return 393234; } }

    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.id);
        bw.Write(this.sid);
    }
}
