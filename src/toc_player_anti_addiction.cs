/// <summary>Anti-addiction registration state.</summary>
internal class toc_player_anti_addiction : toc_base {
    public int anti_addiction;

    public override string Typ { get { return "player"; } }
    public override string Key { get { return "anti_addiction"; } }
    public override string Name { get { return "toc_player_anti_addiction"; } }
    public override int Id { get { return 131196; } }

    public override void Load(System.IO.BinaryReader br) {
        // anti_addiction is one signed 4-byte integer. Load does not interpret it and stores it as
        // sent, and sid follows.
        anti_addiction = br.ReadInt32();
        sid = br.ReadUInt32();
    }
}
