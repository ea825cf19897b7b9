using System.IO;

// No toc_ twin in NetLayer's table, so the Id is inferred: free slot before fight.fixpos.
internal class tos_fight_enter_deathbox : tos_base
{
    public int id;

    public override string Typ { get { return "fight"; } }
    public override string Key { get { return "enter_deathbox"; } }
    public override string Name { get { return "tos_fight_enter_deathbox"; } }
    public override int Id { get { return 262256; } }

    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.id);
        bw.Write(this.sid);
    }
}
