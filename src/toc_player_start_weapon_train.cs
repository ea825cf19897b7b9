/// <summary>Confirms the start of a weapon training.</summary>
internal class toc_player_start_weapon_train : toc_base {
    public override string Typ { get { return "player"; } }
    public override string Key { get { return "start_weapon_train"; } }
    public override string Name { get { return "toc_player_start_weapon_train"; } }
    public override int Id { get { return 131089; } }

    /// <summary>
    /// The message carries no fields of its own; only the trailing UInt32 sid is read, so loading
    /// consumes exactly four bytes.
    /// </summary>
    public override void Load(System.IO.BinaryReader br) {
        sid = br.ReadUInt32();
    }
}
