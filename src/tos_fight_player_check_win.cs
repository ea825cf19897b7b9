using System.IO;

// No toc_ twin in NetLayer's table, so the Id is inferred: free slot after fight.survival_expenditure.
internal class tos_fight_player_check_win : tos_base
{
    public override string Typ { get { return "fight"; } }
    public override string Key { get { return "player_check_win"; } }
    public override string Name { get { return "tos_fight_player_check_win"; } }
    public override int Id { get { return 262199; } }

    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.sid);
    }
}
