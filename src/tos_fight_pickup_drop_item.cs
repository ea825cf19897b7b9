using System.IO;

// No toc_ twin in NetLayer's table, so the Id is inferred: free slot before fight.del_drop_item/add_drop_item.
internal class tos_fight_pickup_drop_item : tos_base
{
    public int uid;

    public override string Typ { get { return "fight"; } }
    public override string Key { get { return "pickup_drop_item"; } }
    public override string Name { get { return "tos_fight_pickup_drop_item"; } }
    public override int Id { get { return 262152; } }

    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.uid);
        bw.Write(this.sid);
    }
}
