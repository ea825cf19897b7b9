/// <summary>Stars earned on the stage just played.</summary>
internal class toc_player_stage_star : toc_base {
    public int star;

    public override string Typ { get { return "player"; } }
    public override string Key { get { return "stage_star"; } }
    public override string Name { get { return "toc_player_stage_star"; } }
    public override int Id { get { return 131193; } }

    /// <summary>
    /// Reads one Int32 star count, then the trailing UInt32 sid. The code does not bound the value,
    /// so it is stored exactly as sent.
    /// </summary>
    public override void Load(System.IO.BinaryReader br) {
        star = br.ReadInt32();
        sid = br.ReadUInt32();
    }
}
