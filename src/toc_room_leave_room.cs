/// <summary>The player left the room, and why.</summary>
internal class toc_room_leave_room : toc_base {
    public string reason;

    public override string Typ { get { return "room"; } }
    public override string Key { get { return "leave_room"; } }
    public override string Name { get { return "toc_room_leave_room"; } }
    public override int Id { get { return 393238; } }

    /// <summary>
    /// reason is a string read by toc_base.LoadString, not a numeric code, and is followed by the
    /// trailing UInt32 sid.
    /// </summary>
    public override void Load(System.IO.BinaryReader br) {
        reason = toc_base.LoadString(br);
        sid = br.ReadUInt32();
    }
}
