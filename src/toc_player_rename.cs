/// <summary>The new role name.</summary>
internal class toc_player_rename : toc_base {
    public string name;

    public override string Typ { get { return "player"; } }
    public override string Key { get { return "rename"; } }
    public override string Name { get { return "toc_player_rename"; } }
    public override int Id { get { return 131119; } }

    /// <summary>
    /// Reads the name through the shared toc_base.LoadString helper, then the trailing UInt32 sid.
    /// Nothing else is in the payload.
    /// </summary>
    public override void Load(System.IO.BinaryReader br) {
        name = toc_base.LoadString(br);
        sid = br.ReadUInt32();
    }
}
