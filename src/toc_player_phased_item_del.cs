/// <summary>A phased purchase item ended.</summary>
internal class toc_player_phased_item_del : toc_base {
    public int item_uid;

    public override string Typ { get { return "player"; } }
    public override string Key { get { return "phased_item_del"; } }
    public override string Name { get { return "toc_player_phased_item_del"; } }
    public override int Id { get { return 131227; } }

    /// <summary>
    /// Holds only item_uid and sid, 8 bytes in all. The uid is a signed 32-bit value, read before
    /// sid like every field here.
    /// </summary>
    public override void Load(System.IO.BinaryReader br) {
        item_uid = br.ReadInt32();
        sid = br.ReadUInt32();
    }
}
