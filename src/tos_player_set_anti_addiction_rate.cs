using System.IO;

// No toc_ twin in NetLayer's table, so the Id is inferred: free slot after player.anti_addiction (131196).
internal class tos_player_set_anti_addiction_rate : tos_base
{
    public override string Typ { get { return "player"; } }
    public override string Key { get { return "set_anti_addiction_rate"; } }
    public override string Name { get { return "tos_player_set_anti_addiction_rate"; } }
    public override int Id { get { return 131197; } }

    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.sid);
    }
}
