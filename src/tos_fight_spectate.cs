using System.IO;

// No toc_ twin in NetLayer's table, so the Id is inferred: free slot before fight.join_spectator (262184).
internal class tos_fight_spectate : tos_base
{
    public long player_id;

    public override string Typ { get { return "fight"; } }
    public override string Key { get { return "spectate"; } }
    public override string Name { get { return "tos_fight_spectate"; } }
    public override int Id { get { return 262183; } }

    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.player_id);
        bw.Write(this.sid);
    }
}
