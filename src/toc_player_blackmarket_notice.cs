/// <summary>The black market changed.</summary>
internal class toc_player_blackmarket_notice : toc_base {
    public override string Typ { get { return "player"; } }
    public override string Key { get { return "blackmarket_notice"; } }
    public override string Name { get { return "toc_player_blackmarket_notice"; } }
    public override int Id { get { return 131163; } }

    /// <summary>
    /// Only sid is read. The message says that the black market changed but carries no detail of
    /// what changed.
    /// </summary>
    public override void Load(System.IO.BinaryReader br) {
        sid = br.ReadUInt32();
    }
}
