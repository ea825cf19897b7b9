/// <summary>An actor started turning from zombie to human.</summary>
internal class toc_fight_start_zombie2human : toc_fight_base {
    public override string Typ { get { return "fight"; } }
    public override string Key { get { return "start_zombie2human"; } }
    public override string Name { get { return "toc_fight_start_zombie2human"; } }
    public override int Id { get { return 262223; } }

    /// <summary>
    /// Reads from, the actor that began the change, and then sid. Name is "toc_" followed by Typ,
    /// an underscore and Key.
    /// </summary>
    public override void Load(System.IO.BinaryReader br) {
        from = br.ReadInt32();
        sid = br.ReadUInt32();
    }
}
