/// <summary>A corps was kicked from the legion.</summary>
internal class toc_legion_kick_corps : toc_base {
    public override string Typ { get { return "legion"; } }
    public override string Key { get { return "kick_corps"; } }
    public override string Name { get { return "toc_legion_kick_corps"; } }
    public override int Id { get { return 655375; } }

    /// <summary>
    /// Reads only sid, so the body is always 4 bytes long. No field names which corps was kicked.
    /// </summary>
    public override void Load(System.IO.BinaryReader br) {
        sid = br.ReadUInt32();
    }
}
