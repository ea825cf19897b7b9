/// <summary>A zombie heavy maul landed.</summary>
internal class toc_fight_maul_heavily : toc_base {
    public override string Typ { get { return "fight"; } }
    public override string Key { get { return "maul_heavily"; } }
    public override string Name { get { return "toc_fight_maul_heavily"; } }
    public override int Id { get { return 262177; } }

    /// <summary>
    /// This message has no payload of its own. Load reads only the trailing 4-byte sid, so the body
    /// is exactly 4 bytes long.
    /// </summary>
    public override void Load(System.IO.BinaryReader br) {
        sid = br.ReadUInt32();
    }
}
