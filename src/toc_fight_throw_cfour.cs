/// <summary>Actor from threw the C4; drop_uid is the dropped item.</summary>
internal class toc_fight_throw_cfour : toc_fight_base {
    public int drop_uid;

    public override string Typ { get { return "fight"; } }
    public override string Key { get { return "throw_cfour"; } }
    public override string Name { get { return "toc_fight_throw_cfour"; } }
    public override int Id { get { return 262258; } }

    /// <summary>
    /// Reads drop_uid before from, then sid, for 12 bytes. The layout matches
    /// toc_fight_throw_weapon byte for byte, so only Id 262258 and Key mark this message as the C4
    /// one.
    /// </summary>
    public override void Load(System.IO.BinaryReader br) {
        drop_uid = br.ReadInt32();
        from = br.ReadInt32();
        sid = br.ReadUInt32();
    }
}
