using System.IO;

// No toc_ twin in NetLayer's table, so the Id is inferred: free room slot 9.
internal class tos_room_change_spectator : tos_base
{
    public bool spectator;

    public override string Typ { get { return "room"; } }
    public override string Key { get { return "change_spectator"; } }
    public override string Name { get { return "tos_room_change_spectator"; } }
    public override int Id { get { return 393225; } }

    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.spectator);
        bw.Write(this.sid);
    }
}
