/// <summary>An actor finished a rush.</summary>
internal class toc_fight_rush_done : toc_fight_base {
    public override string Typ { get { return "fight"; } }
    public override string Key { get { return "rush_done"; } }
    public override string Name { get { return "toc_fight_rush_done"; } }
    public override int Id { get { return 262243; } }

    /// <summary>
    /// Only the acting actor is carried: from, then sid, 8 bytes. As in every toc_fight_base
    /// message shown, from is read before sid.
    /// </summary>
    public override void Load(System.IO.BinaryReader br) {
        from = br.ReadInt32();
        sid = br.ReadUInt32();
    }
}
