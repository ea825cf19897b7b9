/// <summary>Confirms a leave notice.</summary>
internal class toc_room_notice_leave : toc_base {
    public override string Typ { get { return "room"; } }
    public override string Key { get { return "notice_leave"; } }
    public override string Name { get { return "toc_room_notice_leave"; } }
    public override int Id { get { return 393245; } }

    /// <summary>
    /// The message has no payload of its own, so Load consumes only the 4-byte unsigned sid, which
    /// the other Load methods also read last.
    /// </summary>
    public override void Load(System.IO.BinaryReader br) {
        sid = br.ReadUInt32();
    }
}
