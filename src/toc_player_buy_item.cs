/// <summary>Confirms a purchase.</summary>
internal class toc_player_buy_item : toc_base {
    public override string Typ { get { return "player"; } }
    public override string Key { get { return "buy_item"; } }
    public override string Name { get { return "toc_player_buy_item"; } }
    public override int Id { get { return 131077; } }

    /// <summary>
    /// The confirmation carries no item data: only the 4-byte sid is read, so the reply itself does
    /// not say which item was bought.
    /// </summary>
    public override void Load(System.IO.BinaryReader br) {
        sid = br.ReadUInt32();
    }
}
