// Listed in NetLayer's table only: no client code reads a field of it, so it carries none.
internal class toc_fight_update_actor_type : toc_base {
    public override string Typ { get { return "fight"; } }
    public override string Key { get { return "update_actor_type"; } }
    public override string Name { get { return "toc_fight_update_actor_type"; } }
    public override int Id { get { return 262234; } }

    public override void Load(System.IO.BinaryReader br) {
        sid = br.ReadUInt32();
    }
}
