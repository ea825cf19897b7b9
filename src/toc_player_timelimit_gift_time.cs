/// <summary>End timestamp of the time-limited gift.</summary>
internal class toc_player_timelimit_gift_time : toc_base {
    public int timestamp;

    public override string Typ { get { return "player"; } }
    public override string Key { get { return "timelimit_gift_time"; } }
    public override string Name { get { return "toc_player_timelimit_gift_time"; } }
    public override int Id { get { return 131218; } }

    /// <summary>
    /// The end time arrives as a signed Int32, followed by the trailing UInt32 sid. Nothing is
    /// converted, so timestamp holds the raw value.
    /// </summary>
    public override void Load(System.IO.BinaryReader br) {
        timestamp = br.ReadInt32();
        sid = br.ReadUInt32();
    }
}
