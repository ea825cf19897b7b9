using System.IO;

// No toc_ twin in NetLayer's table, so the Id is inferred: free slot after player.event_list (131146).
internal class tos_player_get_event : tos_base
{
    public int id;

    public override string Typ { get { return "player"; } }
    public override string Key { get { return "get_event"; } }
    public override string Name { get { return "tos_player_get_event"; } }
    public override int Id { get { return 131147; } }

    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.id);
        bw.Write(this.sid);
    }
}
