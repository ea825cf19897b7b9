/// <summary>Confirms a weapon repair.</summary>
internal class toc_player_repair_weapons : toc_base {
    public override string Typ { get { return "player"; } }
    public override string Key { get { return "repair_weapons"; } }
    public override string Name { get { return "toc_player_repair_weapons"; } }
    public override int Id { get { return 131161; } }

    /// <summary>
    /// The payload carries no fields of its own; only the trailing UInt32 sid is read, so the
    /// message's arrival is the whole confirmation.
    /// </summary>
    public override void Load(System.IO.BinaryReader br) {
        sid = br.ReadUInt32();
    }
}
