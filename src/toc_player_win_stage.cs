/// <summary>A stage was won, for the first time or not.</summary>
internal class toc_player_win_stage : toc_base {
    public int stageid;
    public bool firsttime;

    public override string Typ { get { return "player"; } }
    public override string Key { get { return "win_stage"; } }
    public override string Name { get { return "toc_player_win_stage"; } }
    public override int Id { get { return 131093; } }

    /// <summary>
    /// Reads stageid as an Int32, then firsttime as a one-byte Boolean, then sid. Any nonzero byte
    /// reads as true.
    /// </summary>
    public override void Load(System.IO.BinaryReader br) {
        stageid = br.ReadInt32();
        firsttime = br.ReadBoolean();
        sid = br.ReadUInt32();
    }
}
