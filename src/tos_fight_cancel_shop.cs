using System.IO;

// No toc_ twin in NetLayer's table, so the Id is inferred: free slot after fight.game_shop (262218).
internal class tos_fight_cancel_shop : tos_base
{
    public override string Typ { get { return "fight"; } }
    public override string Key { get { return "cancel_shop"; } }
    public override string Name { get { return "tos_fight_cancel_shop"; } }
    public override int Id { get { return 262219; } }

    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.sid);
    }
}
