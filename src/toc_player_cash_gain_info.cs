/// <summary>Cash gained from sharing, before today and in total.</summary>
internal class toc_player_cash_gain_info : toc_base {
    public int before_gain;
    public int total_gain;

    public override string Typ { get { return "player"; } }
    public override string Key { get { return "cash_gain_info"; } }
    public override string Name { get { return "toc_player_cash_gain_info"; } }
    public override int Id { get { return 131148; } }

    /// <summary>
    /// Reads before_gain and then total_gain, both signed 4-byte integers, then sid, for a 12-byte
    /// body. The two values share a type and size, so only their read order keeps them apart.
    /// </summary>
    public override void Load(System.IO.BinaryReader br) {
        before_gain = br.ReadInt32();
        total_gain = br.ReadInt32();
        sid = br.ReadUInt32();
    }
}
