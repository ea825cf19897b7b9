/// <summary>An item left the depot.</summary>
internal class toc_item_del : toc_base {
    public int uid;

    public override string Typ { get { return "item"; } }
    public override string Key { get { return "del"; } }
    public override string Name { get { return "toc_item_del"; } }
    public override int Id { get { return 196611; } }

    /// <summary>
    /// Only the 4-byte uid names the removed item; it has the same type as p_item.uid in
    /// toc_item_new. sid follows, for an 8-byte body.
    /// </summary>
    public override void Load(System.IO.BinaryReader br) {
        uid = br.ReadInt32();
        sid = br.ReadUInt32();
    }
}
