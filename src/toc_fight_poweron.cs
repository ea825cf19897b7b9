/// <summary>An actor started charging an attack.</summary>
internal class toc_fight_poweron : toc_fight_base {
    public float timeStamp;

    public override string Typ { get { return "fight"; } }
    public override string Key { get { return "poweron"; } }
    public override string Name { get { return "toc_fight_poweron"; } }
    public override int Id { get { return 262261; } }

    /// <summary>
    /// The body is 12 bytes: a 4-byte float timeStamp, then from, then sid, read in that order.
    /// </summary>
    public override void Load(System.IO.BinaryReader br) {
        timeStamp = br.ReadSingle();
        from = br.ReadInt32();
        sid = br.ReadUInt32();
    }
}
