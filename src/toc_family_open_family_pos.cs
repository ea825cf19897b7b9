/// <summary>Confirms that one more family slot is open.</summary>
internal class toc_family_open_family_pos : toc_base {
    public override string Typ { get { return "family"; } }
    public override string Key { get { return "open_family_pos"; } }
    public override string Name { get { return "toc_family_open_family_pos"; } }
    public override int Id { get { return 786439; } }

    public override void Load(System.IO.BinaryReader br) {
        // The message has no payload, so Load only takes the four-byte sid that ends every message
        // in this set.
        sid = br.ReadUInt32();
    }
}
