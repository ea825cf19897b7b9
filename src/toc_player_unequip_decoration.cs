/// <summary>A decoration was taken off.</summary>
internal class toc_player_unequip_decoration : toc_base {
    public int group;
    public int part;

    public override string Typ { get { return "player"; } }
    public override string Key { get { return "unequip_decoration"; } }
    public override string Name { get { return "toc_player_unequip_decoration"; } }
    public override int Id { get { return 131228; } }

    /// <summary>
    /// Reads group, then part, as two Int32 values, then sid. The order of the two reads decides
    /// which value lands in group and which in part.
    /// </summary>
    public override void Load(System.IO.BinaryReader br) {
        group = br.ReadInt32();
        part = br.ReadInt32();
        sid = br.ReadUInt32();
    }
}
