/// <summary>Ping reply: the client time sent and the server time.</summary>
internal class toc_login_ping : toc_base {
    public float client_time;
    public float server_time;

    public override string Typ { get { return "login"; } }
    public override string Key { get { return "ping"; } }
    public override string Name { get { return "toc_login_ping"; } }
    public override int Id { get { return 65540; } }

    /// <summary>
    /// Reads client_time and then server_time, both 4-byte floats, then sid: 12 bytes. Both values
    /// have the same size, so swapping the two reads would silently exchange the clocks.
    /// </summary>
    public override void Load(System.IO.BinaryReader br) {
        client_time = br.ReadSingle();
        server_time = br.ReadSingle();
        sid = br.ReadUInt32();
    }
}
