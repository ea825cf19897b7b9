/// <summary>An actor's type changed.</summary>
internal class toc_fight_actor_type : toc_base {
    public int id;
    public int type;

    public override string Typ { get { return "fight"; } }
    public override string Key { get { return "actor_type"; } }
    public override string Name { get { return "toc_fight_actor_type"; } }
    public override int Id { get { return 262233; } }

    public override void Load(System.IO.BinaryReader br) {
        id = br.ReadInt32();
        // id and type are read as two four-byte ints, in that order, before sid: eight payload
        // bytes in all.
        type = br.ReadInt32();
        sid = br.ReadUInt32();
    }
}
