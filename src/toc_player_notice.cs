/// <summary>A notice to show.</summary>
internal class toc_player_notice : toc_base {
    public int type;
    public string msg;

    public override string Typ { get { return "player"; } }
    public override string Key { get { return "notice"; } }
    public override string Name { get { return "toc_player_notice"; } }
    public override int Id { get { return 131086; } }

    /// <summary>
    /// Reads a 32-bit type, the message string, then sid. type is stored as sent, with no check
    /// that it names a known notice kind.
    /// </summary>
    public override void Load(System.IO.BinaryReader br) {
        type = br.ReadInt32();
        msg = toc_base.LoadString(br);
        sid = br.ReadUInt32();
    }
}
