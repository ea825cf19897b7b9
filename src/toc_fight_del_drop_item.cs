/// <summary>A dropped item was picked up by actor from and leaves the ground.</summary>
internal class toc_fight_del_drop_item : toc_fight_base {
    public int uid;

    public override string Typ { get { return "fight"; } }
    public override string Key { get { return "del_drop_item"; } }
    public override string Name { get { return "toc_fight_del_drop_item"; } }
    public override int Id { get { return 262153; } }

    public override void Load(System.IO.BinaryReader br) {
        uid = br.ReadInt32();
        from = br.ReadInt32();
        sid = br.ReadUInt32();
    }
}
