/// <summary>An actor's fight level changed.</summary>
internal class toc_fight_actor_fight_level : toc_base {
    public int id;
    public int fight_level;
    public bool is_level_up;

    public override string Typ { get { return "fight"; } }
    public override string Key { get { return "actor_fight_level"; } }
    public override string Name { get { return "toc_fight_actor_fight_level"; } }
    public override int Id { get { return 262230; } }

    public override void Load(System.IO.BinaryReader br) {
        id = br.ReadInt32();
        fight_level = br.ReadInt32();
        // is_level_up is a single byte read by ReadBoolean, so any nonzero byte gives true. With
        // id, fight_level and sid, the message is thirteen bytes.
        is_level_up = br.ReadBoolean();
        sid = br.ReadUInt32();
    }
}
