/// <summary>An item was used.</summary>
internal class toc_player_use_item : toc_base {
    public int item_id;

    public override string Typ { get { return "player"; } }
    public override string Key { get { return "use_item"; } }
    public override string Name { get { return "toc_player_use_item"; } }
    public override int Id { get { return 131120; } }

    /// <summary>
    /// Reads one Int32 item_id, then the trailing UInt32 sid. No count or extra data is read.
    /// </summary>
    public override void Load(System.IO.BinaryReader br) {
        item_id = br.ReadInt32();
        sid = br.ReadUInt32();
    }
}
