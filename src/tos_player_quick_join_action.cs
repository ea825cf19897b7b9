using System.IO;

// No toc_ twin in NetLayer's table, so the Id is inferred: free slot after player.options.
internal class tos_player_quick_join_action : tos_base
{
    public override string Typ { get { return "player"; } }
    public override string Key { get { return "quick_join_action"; } }
    public override string Name { get { return "tos_player_quick_join_action"; } }
    public override int Id { get { return 131199; } }

    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.sid);
    }
}
