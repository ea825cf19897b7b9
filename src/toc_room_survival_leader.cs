/// <summary>The player became survival room leader at this difficulty.</summary>
internal class toc_room_survival_leader : toc_base {
    public int level;

    public override string Typ { get { return "room"; } }
    public override string Key { get { return "survival_leader"; } }
    public override string Name { get { return "toc_room_survival_leader"; } }
    public override int Id { get { return 393237; } }

    /// <summary>
    /// Reads the 4-byte level first and then the 4-byte unsigned sid, so the stream must hold
    /// exactly these 8 bytes in this order.
    /// </summary>
    public override void Load(System.IO.BinaryReader br) {
        level = br.ReadInt32();
        sid = br.ReadUInt32();
    }
}
