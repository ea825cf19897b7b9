/// <summary>Today's donations of the player to his corps.</summary>
internal class toc_corps_donate_info : toc_base {
    public int donate_times;

    public override string Typ { get { return "corps"; } }
    public override string Key { get { return "donate_info"; } }
    public override string Name { get { return "toc_corps_donate_info"; } }
    public override int Id { get { return 458780; } }

    public override void Load(System.IO.BinaryReader br) {
        // Reads four bytes for donate_times, then four for the unsigned sid, eight in all; the
        // reads must stay in this order.
        donate_times = br.ReadInt32();
        sid = br.ReadUInt32();
    }
}
