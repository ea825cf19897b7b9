/// <summary>An actor stood up.</summary>
internal class toc_fight_stand : toc_fight_base {
    public override string Typ { get { return "fight"; } }
    public override string Key { get { return "stand"; } }
    public override string Name { get { return "toc_fight_stand"; } }
    public override int Id { get { return 262168; } }

    /// <summary>
    /// Same 8-byte layout as toc_fight_rush_done, from then sid. Only Id, Key and Name tell the two
    /// apart.
    /// </summary>
    public override void Load(System.IO.BinaryReader br) {
        from = br.ReadInt32();
        sid = br.ReadUInt32();
    }
}
