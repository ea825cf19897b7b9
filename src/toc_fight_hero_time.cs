/// <summary>The time to become a hero has come.</summary>
internal class toc_fight_hero_time : toc_base {
    public override string Typ { get { return "fight"; } }
    public override string Key { get { return "hero_time"; } }
    public override string Name { get { return "toc_fight_hero_time"; } }
    public override int Id { get { return 262240; } }

    public override void Load(System.IO.BinaryReader br) {
        // No payload: the message is the signal, and Load only consumes the trailing four-byte
        // sid.
        sid = br.ReadUInt32();
    }
}
