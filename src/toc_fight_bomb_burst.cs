/// <summary>The bomb went off.</summary>
internal class toc_fight_bomb_burst : toc_base {
    public override string Typ { get { return "fight"; } }
    public override string Key { get { return "bomb_burst"; } }
    public override string Name { get { return "toc_fight_bomb_burst"; } }
    public override int Id { get { return 262162; } }

    public override void Load(System.IO.BinaryReader br) {
        // No payload is carried; the message itself is the event, and Load reads only the trailing
        // sid.
        sid = br.ReadUInt32();
    }
}
