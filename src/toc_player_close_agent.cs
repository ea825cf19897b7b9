/// <summary>The server is closing the session.</summary>
internal class toc_player_close_agent : toc_base {
    public int reason;
    public string msg;

    public override string Typ { get { return "player"; } }
    public override string Key { get { return "close_agent"; } }
    public override string Name { get { return "toc_player_close_agent"; } }
    public override int Id { get { return 131209; } }

    /// <summary>
    /// Reads the reason code, the message text and then sid. msg comes from toc_base.LoadString, so
    /// its format is whatever that helper reads.
    /// </summary>
    public override void Load(System.IO.BinaryReader br) {
        reason = br.ReadInt32();
        msg = toc_base.LoadString(br);
        sid = br.ReadUInt32();
    }
}
