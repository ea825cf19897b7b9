/// <summary>The channel the player may use.</summary>
internal class toc_player_available_channel : toc_base {
    public int channel;

    public override string Typ { get { return "player"; } }
    public override string Key { get { return "available_channel"; } }
    public override string Name { get { return "toc_player_available_channel"; } }
    public override int Id { get { return 131215; } }

    public override void Load(System.IO.BinaryReader br) {
        // Reads channel as one signed 4-byte integer, then sid, for an 8-byte body. The message
        // names a single channel, not a list.
        channel = br.ReadInt32();
        sid = br.ReadUInt32();
    }
}
