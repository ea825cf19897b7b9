using System.IO;

// No toc_ twin in NetLayer's table, so the Id is inferred: free slot before fight.scene_items.
internal class tos_fight_res_load_done : tos_base
{
    public override string Typ { get { return "fight"; } }
    public override string Key { get { return "res_load_done"; } }
    public override string Name { get { return "tos_fight_res_load_done"; } }
    public override int Id { get { return 262204; } }

    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.sid);
    }
}
