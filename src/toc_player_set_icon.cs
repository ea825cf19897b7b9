/// <summary>The new role icon.</summary>
internal class toc_player_set_icon : toc_base {
    public int icon;

    public override string Typ { get { return "player"; } }
    public override string Key { get { return "set_icon"; } }
    public override string Name { get { return "toc_player_set_icon"; } }
    public override int Id { get { return 131111; } }

    /// <summary>
    /// Reads one Int32 icon value, then the trailing UInt32 sid. The value is stored as received,
    /// with no validation.
    /// </summary>
    public override void Load(System.IO.BinaryReader br) {
        icon = br.ReadInt32();
        sid = br.ReadUInt32();
    }
}
